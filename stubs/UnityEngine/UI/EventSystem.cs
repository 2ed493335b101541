// Stand-in for the engine's UnityEngine.EventSystems: the current event system, its selected object, event data and handler interfaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here; the engine's BaseEventData keeps it and reads the
        /// current input module and selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button = InputButton.Left;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        GameObject selected;
        bool selecting;

        static EventSystem()
        {
            Host.WorldReset += () => enabledSystems.Clear();
        }

        // The most recently enabled event system that is still enabled.
        public static EventSystem current
        {
            // Here the latest enabled system wins, while the engine appends each enabled system to
            // its list and returns the first one. The engine's setter only moves a system that is
            // already enabled to the front, but this setter adds any system given, even a disabled
            // one.
            get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
            set
            {
                if (value == null)
                    return;
                enabledSystems.Remove(value);
                enabledSystems.Add(value);
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public bool alreadySelecting
        {
            get { return selecting; }
        }

        void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        // Deselects the old object and selects the new one, telling their handlers.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (selected == this.selected)
                    return;
                BaseEventData data = new BaseEventData(this);
                Send<IDeselectHandler>(this.selected, h => h.OnDeselect(data));
                this.selected = selected;
                Send<ISelectHandler>(selected, h => h.OnSelect(data));
            }
            finally
            {
                selecting = false;
            }
        }

        // Calls the handlers on the object's enabled components, as the engine's event execution does.
        internal static void Send<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return;
            foreach (T handler in target.GetComponents<T>())
            {
                Behaviour b = handler as Behaviour;
                if (b != null && !b.isActiveAndEnabled)
                    continue;
                call(handler);
            }
        }
    }
}
