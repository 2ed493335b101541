// Stand-in for the engine's Selectable and Navigation: interactable state, explicit navigation links and selection through the event system.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;

        public static Navigation defaultNavigation
        {
            get { return new Navigation { mode = Mode.Automatic }; }
        }
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        bool isInteractable = true;
        bool hasSelection;

        public Navigation navigation = Navigation.defaultNavigation;

        public bool interactable
        {
            get { return isInteractable; }
            set
            {
                if (value == isInteractable)
                    return;
                isInteractable = value;
                // A selectable that stops being interactable loses the selection.
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject)
                    es.SetSelectedGameObject(null);
            }
        }

        // Interactable itself and not blocked by a CanvasGroup on it or above it.
        public virtual bool IsInteractable()
        {
            if (!isInteractable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable)
                        return false;
            return true;
        }

        // Makes this the event system's selected object.
        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting)
                return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
        }
    }
}
