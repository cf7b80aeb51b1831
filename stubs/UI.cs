// Plain stand-ins for Unity's UI components (UnityEngine.UI): values only, nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unity's Slider clamps value between minValue and maxValue and invokes onValueChanged on
        /// a change; here it only stores the number.
        /// </summary>
        public float value { get; set; }
    }

    public class Scrollbar : Behaviour
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float current;

        /// <summary>
        /// Clamped to 0..1; a change to a different value invokes onValueChanged.
        /// </summary>
        public float value
        {
            get
            {
                return current;
            }
            set
            {
                value = Mathf.Clamp01(value);
                if (current == value)
                {
                    return;
                }
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
