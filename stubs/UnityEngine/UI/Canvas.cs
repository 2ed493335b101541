// Stand-in for the engine's Canvas and CanvasGroup (state only; a group's interactable gates the selectables under it).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }
}
