// Stand-in for the Unity engine's UI, event-system and UnityEvent parts: the members the scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToList()) call();
        }

        /// <summary>An Instantiate copy: listeners on the copied objects call the copies.</summary>
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy._listeners = _listeners.Select(l => (UnityAction)Engine.CopyValue(l, map)).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour
    {
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only stores the object here; Unity also sends deselect and select events to the old and
        /// new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        private void OnEnable() { current = this; }
    }

    public class PointerEventData
    {
        public Vector2 delta;

        /// <summary>
        /// The argument is ignored here; Unity keeps it in the event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
