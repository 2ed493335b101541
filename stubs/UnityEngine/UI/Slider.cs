// Stand-in for the engine's UI Slider: a value kept within its range, raising onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float min;
        float max = 1f;
        bool whole;
        float current;
        SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return changed; }
            set { changed = value; }
        }

        public float minValue
        {
            get { return min; }
            set
            {
                if (value == min)
                    return;
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                if (value == max)
                    return;
                max = value;
                Set(current);
            }
        }

        public bool wholeNumbers
        {
            get { return whole; }
            set
            {
                if (value == whole)
                    return;
                whole = value;
                Set(current);
            }
        }

        public virtual float value
        {
            get { return whole ? Mathf.Round(current) : current; }
            set { Set(value); }
        }

        /// <summary>
        /// Unlike Unity's Slider, no fill or handle graphic is moved here; Set only clamps, rounds,
        /// stores and raises onValueChanged.
        /// </summary>
        void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole)
                v = Mathf.Round(v);
            if (v == current)
                return;
            current = v;
            changed.Invoke(v);
        }
    }
}
