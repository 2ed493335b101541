// Stand-in for the engine's SphereCollider, checked as the box around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = center;
            float d = radius * 2f;
            boxSize = new Vector3(d, d, d);
        }
    }
}
