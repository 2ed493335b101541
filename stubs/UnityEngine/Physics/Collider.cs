// Stand-in for the engine's Collider base: enabled, trigger flag, attached body and its world box.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool isEnabled = true;

        public bool isTrigger;

        static Collider()
        {
            PhysicsWorld.Ensure();
        }

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        // The body this collider moves with: one on its own object or on a parent.
        public Rigidbody attachedRigidbody
        {
            get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null; }
        }

        // Box in the collider's local space, before the transform; plain colliders are a unit box.
        internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        // Box in world space: transform position + rotation * scaled center, half extents scaled.
        internal OrientedBox WorldBox()
        {
            Vector3 center;
            Vector3 size;
            GetLocalBox(out center, out size);
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 scaledCenter = new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            Vector3 half = new Vector3(
                System.Math.Abs(size.x * scale.x) * 0.5f,
                System.Math.Abs(size.y * scale.y) * 0.5f,
                System.Math.Abs(size.z * scale.z) * 0.5f);
            return new OrientedBox(t.position + rotation * scaledCenter, rotation, half);
        }
    }
}
