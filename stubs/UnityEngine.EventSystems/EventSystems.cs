// Stands in for Unity's UnityEngine.EventSystems: EventSystem, event data, UIBehaviour, the handler interfaces and ExecuteEvents;
// Pointer sends the player's clicks and drags to the handlers as Unity's input module would.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentInputModule = null;
            this.eventSystem = eventSystem;
        }

        public EventSystem eventSystem { get; private set; }
        public object currentInputModule { get; private set; }
        public bool used { get; private set; }

        public GameObject selectedObject
        {
            get { return eventSystem != null ? eventSystem.currentSelectedGameObject : null; }
            set { eventSystem?.SetSelectedGameObject(value); }
        }

        public void Use()
        {
            used = true;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public Camera pressEventCamera => null;
        public Camera enterEventCamera => null;
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return this == null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;
        private GameObject _selected;

        // Every Unity UI scene holds an EventSystem; when none is there one is made.
        public static EventSystem current
        {
            get
            {
                if (_current == null)
                {
                    _current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
            set { _current = value; }
        }

        public int pixelDragThreshold { get; set; } = 10;

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
        }

        public bool alreadySelecting { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_current == null)
            {
                _current = this;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting || selected == _selected)
            {
                return;
            }
            alreadySelecting = true;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute<IDeselectHandler>(_selected, data, (h, d) => h.OnDeselect(d));
            _selected = selected;
            ExecuteEvents.Execute<ISelectHandler>(_selected, data, (h, d) => h.OnSelect(d));
            alreadySelecting = false;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        // Calls the function on every enabled handler of T on target; true when there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }
            var handlers = Handlers<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        // Sends to the first object from target up its parents that handles T; returns it.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }
            return handler;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            foreach (var c in go.GetComponents<Component>())
            {
                var behaviour = c as Behaviour;
                if (c is T && (behaviour == null || behaviour.isActiveAndEnabled))
                {
                    list.Add((T)(object)c);
                }
            }
            return list;
        }
    }

    // The player's touch, sent as Unity's input module does for a tap and for a drag from one object to another.
    internal static class Pointer
    {
        // False when a CanvasGroup on the object or above it blocks raycasts.
        internal static bool TakesRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                    if (group.enabled && group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        private static PointerEventData Press(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current)
            {
                position = go.transform.position,
                pressPosition = go.transform.position,
                pointerEnter = go,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime
            };
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
            var pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = pressed;
            data.rawPointerPress = go;
            return data;
        }

        internal static void Click(GameObject go)
        {
            var data = Press(go);
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (clickHandler != null && clickHandler == data.pointerPress)
            {
                ExecuteEvents.Execute<IPointerClickHandler>(clickHandler, data, (h, d) => h.OnPointerClick((PointerEventData)d));
            }
            else if (clickHandler == null && data.pointerPress == null)
            {
                Player.Print(go.name + " has no click handler");
            }
            Release(go, data);
        }

        internal static void Drag(GameObject from, GameObject to)
        {
            var data = Press(from);
            var dragged = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            if (dragged == null)
            {
                Player.Print(from.name + " takes no drags");
                ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                Release(from, data);
                return;
            }
            data.pointerDrag = dragged;
            data.eligibleForClick = false;
            ExecuteEvents.Execute<IInitializePotentialDragHandler>(dragged, data, (h, d) => h.OnInitializePotentialDrag((PointerEventData)d));
            ExecuteEvents.Execute<IBeginDragHandler>(dragged, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
            data.dragging = true;
            Vector2 target = to.transform.position;
            data.delta = target - data.position;
            data.position = target;
            Release(from, data);
            data.pointerEnter = to;
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(to, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
            ExecuteEvents.Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag((PointerEventData)d));
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
            ExecuteEvents.ExecuteHierarchy<IDropHandler>(to, data, (h, d) => h.OnDrop((PointerEventData)d));
            ExecuteEvents.Execute<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag((PointerEventData)d));
            data.dragging = false;
            data.pointerDrag = null;
            Release(to, data);
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit((PointerEventData)d));
        }
    }
}
