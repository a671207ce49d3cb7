// Stand-in for UnityEngine.UI.Slider (Unity UI, not available on .NET): a drag moves the value by DX over the slider's width.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        float m_Value;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// Unity sets the value from the pointer's position and only for the left button; here the
        /// horizontal delta alone moves it.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransform rt = transform as RectTransform;
            if (IsActive() && IsInteractable())
                value += eventData.delta.x / (rt != null && rt.rect.width > 0f ? rt.rect.width : 100f) * (m_MaxValue - m_MinValue);
        }

        void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }
}
