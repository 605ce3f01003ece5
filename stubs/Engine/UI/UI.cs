// Stand-in for Unity's UnityEngine.UI: graphics, the selectables (Button, Slider, InputField) and the
// vertical layout group's padding. Nothing is drawn; `screen` shows their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        protected internal override string Describe()
        {
            return "Image color=" + color;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        protected internal override string Describe()
        {
            return "Text " + UiCommands.Quote(m_Text) + " color=" + color;
        }
    }

    public class Selectable : MonoBehaviour
    {
        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            // Setting this only stores the flag here; Unity's setter also refreshes the visual
            // state and clears the EventSystem selection when the selected object stops being
            // interactable.
            set => m_Interactable = value;
        }

        public Image image => m_TargetGraphic as Image;

        /// <summary>The nearest active interactable Selectable below this one, else null.</summary>
        public Selectable FindSelectableOnDown()
        {
            Vector3 here = transform.position;
            Selectable nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (Selectable other in s_Selectables)
            {
                Vector3 there = other.transform.position;
                if (other == this || !other.m_Interactable || there.y >= here.y)
                {
                    continue;
                }

                float distance = (there - here).magnitude;
                if (distance < nearestDistance)
                {
                    nearest = other;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        protected virtual void Awake()
        {
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        protected virtual void OnEnable()
        {
            s_Selectables.Add(this);
        }

        protected virtual void OnDisable()
        {
            s_Selectables.Remove(this);
        }

        protected internal override string Describe()
        {
            return GetType().Name + " interactable=" + UiCommands.Flag(m_Interactable);
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>The click itself: onClick runs when the button is active and interactable.</summary>
        internal void Press()
        {
            if (ActiveAndEnabled && interactable)
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; Set(m_Value); }
        }

        /// <summary>Clamped to 0..maxValue; a change fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set => Set(value);
        }

        public SliderEvent onValueChanged => m_OnValueChanged;

        private void Set(float input)
        {
            // The lower bound is fixed at 0 and values are never rounded to whole numbers here,
            // unlike Unity's Slider with its minValue and wholeNumbers.
            float newValue = Mathf.Clamp(input, 0f, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }

            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }

        protected internal override string Describe()
        {
            return "Slider value=" + m_Value.ToString(CultureInfo.InvariantCulture)
                + " (0.." + m_MaxValue.ToString(CultureInfo.InvariantCulture) + ") interactable=" + UiCommands.Flag(interactable);
        }
    }

    /// <summary>A click starts editing (shown as `editing` until it loses the selection).</summary>
    public class InputField : Selectable, IPointerClickHandler
    {
        private bool _editing;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (ActiveAndEnabled && interactable)
            {
                _editing = true;
            }
        }

        internal void Deselected()
        {
            _editing = false;
        }

        protected internal override string Describe()
        {
            return "InputField interactable=" + UiCommands.Flag(interactable)
                + (_editing ? " editing" : "");
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();

        public RectOffset padding => m_Padding;

        protected internal override string Describe()
        {
            return "VerticalLayoutGroup padding bottom=" + m_Padding.bottom;
        }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        /// <summary>
        /// Only bottom exists here; Unity's RectOffset also has left, right and top.
        /// </summary>
        [field: SerializeField] public int bottom { get; set; }
    }
}
