// Stand-in for the engine's TerrainCollider, checked as a unit box scaled by its transform.
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
    }
}
