// Stand-in for the Unity engine (UnityEngine.UI Selectable, Button, Slider, Scrollbar, ScrollRect): state only.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField]
        private float m_Value;

        // Clamped to [minValue, maxValue] like Unity; a countdown from 8 needs maxValue 8 in the scene.
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public Scrollbar horizontalScrollbar;

        // A drag moves the content with the pointer, and the scrollbar with it, a screen width for the whole range.
        public void OnDrag(PointerEventData eventData)
        {
            if (horizontal && horizontalScrollbar != null)
            {
                horizontalScrollbar.value -= eventData.delta.x / Screen.width;
            }
        }
    }
}
