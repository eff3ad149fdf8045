// Stand-in for UnityEngine.EventSystems (Unity UI package): BaseEventData, PointerEventData.
namespace UnityEngine.EventSystems
{
    /// <summary>Event data that a handler may mark as used.</summary>
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used
        {
            get { return m_Used; }
        }

        public virtual void Reset()
        {
            m_Used = false;
        }

        public virtual void Use()
        {
            m_Used = true;
        }
    }

    /// <summary>Event data sent with every UI event; names the EventSystem that sends it.</summary>
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>The selected object of the sending EventSystem.</summary>
        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set
            {
                if (m_EventSystem != null)
                {
                    m_EventSystem.SetSelectedGameObject(value, this);
                }
            }
        }
    }

    /// <summary>A touch or mouse event: where the pointer is, how far it moved, which button.</summary>
    public class PointerEventData : BaseEventData
    {
        /// <summary>The mouse button (a touch counts as Left).</summary>
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            button = InputButton.Left;
        }

        /// <summary>Touch id, or -1 for the left mouse button.</summary>
        public int pointerId { get; set; }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen movement since the last event.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }

        public InputButton button { get; set; }

        /// <summary>The object that received the press.</summary>
        public GameObject pointerPress { get; set; }
    }
}
