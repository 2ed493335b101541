// Stand-in for the engine's Light component (state only).
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
    }
}
