// Stand-in for the engine's CapsuleCollider, checked as the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // 0 = X, 1 = Y, 2 = Z axis.
        public int direction = 1;

        internal override void GetLocalBox(out Vector3 boxCenter, out Vector3 boxSize)
        {
            boxCenter = center;
            float d = radius * 2f;
            float length = System.Math.Max(height, d);
            if (direction == 0)
                boxSize = new Vector3(length, d, d);
            else if (direction == 2)
                boxSize = new Vector3(d, d, length);
            else
                boxSize = new Vector3(d, length, d);
        }
    }
}
