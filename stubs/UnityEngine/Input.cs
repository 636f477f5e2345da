// Stand-in for the Unity engine's Input and EventSystems: the host sets the mouse and keys for each
// frame; the scripts read them. There are no touches (touchCount is always 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] buttonsDown = new bool[3];
        static readonly bool[] buttonsUp = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        /// <summary>Host: moves the mouse; pressing or releasing the left button counts for this frame.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed != buttons[0])
            {
                if (pressed) buttonsDown[0] = true;
                else buttonsUp[0] = true;
            }
            buttons[0] = pressed;
        }

        /// <summary>Host: a key pressed in this frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) buttons[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        static readonly EventSystem system = new EventSystem();

        /// <summary>
        /// This property never gives null here, since one shared instance always exists; Unity's
        /// gives null when no EventSystem is active.
        /// </summary>
        public static EventSystem current { get { return system; } }

        /// <summary>No raycasts: the pointer is never taken to be over the UI.</summary>
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public enum EventTriggerType { PointerDown, PointerClick }

    /// <summary>Runs its entries' callbacks for the pointer events it gets.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        [System.Serializable]
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == id) entry.callback.Invoke(data);
            }
        }

        public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }
}
