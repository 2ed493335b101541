// Stand-in for the engine's RaycastHit: what a ray struck, where, how far, and the face normal.
namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider hitCollider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return hitCollider; }
            internal set { hitCollider = value; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return hitCollider != null ? hitCollider.attachedRigidbody : null; }
        }
    }
}
