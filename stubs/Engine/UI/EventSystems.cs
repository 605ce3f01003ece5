// Stand-in for Unity's UnityEngine.EventSystems: the event system with its selection, event data, the
// EventTrigger component and the pointer handler interfaces.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the first five of Unity's trigger types are here, with Unity's numbers; drag, drop,
    /// scroll, select and the rest are absent.
    /// </summary>
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, while Unity's BaseEventData keeps it to
        /// report the current input module and selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>Holds the UI selection. The last enabled one is current.</summary>
    public class EventSystem : MonoBehaviour
    {
        [SerializeField] private GameObject m_FirstSelected;
        private GameObject _currentSelected;

        public static EventSystem current { get; private set; }

        public GameObject firstSelectedGameObject
        {
            get => m_FirstSelected;
            set => m_FirstSelected = value;
        }

        public GameObject currentSelectedGameObject => _currentSelected;

        /// <summary>An InputField that loses the selection stops editing. The event data is not used.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == _currentSelected)
            {
                return;
            }

            // Unity also sends deselect and select events to handlers; here none are sent, and
            // only an InputField losing the selection is told.
            InputField editing = _currentSelected != null ? _currentSelected.GetComponent<InputField>() : null;
            if (editing != null)
            {
                editing.Deselected();
            }

            _currentSelected = selected;
        }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>The input module selects the first selected object when it starts.</summary>
        protected virtual void Start()
        {
            if (_currentSelected == null && m_FirstSelected != null)
            {
                SetSelectedGameObject(m_FirstSelected, null);
            }
        }

        protected internal override string Describe()
        {
            return _currentSelected != null ? "EventSystem selected=" + _currentSelected.name : "EventSystem";
        }
    }

    /// <summary>Runs the callbacks of its entries for the events that reach its object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers => m_Delegates;

        internal void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in m_Delegates.ToArray())
            {
                if (entry.eventID == id && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
