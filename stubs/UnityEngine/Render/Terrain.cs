// Stand-in for the engine's Terrain component (state only: it can be switched on and off).
namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
    }
}
