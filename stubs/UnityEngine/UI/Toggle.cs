// Stand-in for the engine's UI Toggle: isOn, raising onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool on;
        ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public bool isOn
        {
            get { return on; }
            // Unlike Unity's Toggle, no toggle group or checkmark graphic is updated here.
            set
            {
                if (value == on)
                    return;
                on = value;
                changed.Invoke(value);
            }
        }
    }
}
