// Stand-in for the game engine's UI components (UnityEngine.UI): they hold what a screen would show,
// a text, an interactable flag, a slider's value, an image's sprite. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        public readonly SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>
        /// Clamped to minValue..maxValue; a change is sent to onValueChanged.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public class SliderEvent
        {
            Action<float> listeners;

            public void AddListener(Action<float> call)
            {
                listeners += call;
            }

            public void Invoke(float value)
            {
                listeners?.Invoke(value);
            }
        }
    }
}
