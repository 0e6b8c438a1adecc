// Stand-in for UnityEngine.UI (Image, Slider, Button): the fields the UI scripts set and read; Slider.value fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A UI picture: sprite and tint are kept, nothing is drawn.</summary>
    [RequireComponent(typeof(RectTransform))]
    public partial class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool preserveAspect;
    }

    public partial class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public partial class Button : Selectable
    {
    }

    public partial class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Setting a different value fires onValueChanged with it, as a drag on the handle does.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
