// Stand-in for Unity's UI components (UnityEngine.UI): plain values that the scripts write and the
// host reads; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;

        /// <summary>Kept within 0..1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public Transform rectTransform { get { return transform; } }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
