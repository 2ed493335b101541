// Stand-in for the engine's MeshCollider, checked as a unit box scaled by its transform.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public bool convex;
    }
}
