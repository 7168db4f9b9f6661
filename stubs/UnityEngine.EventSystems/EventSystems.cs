// Stands in for Unity's UnityEngine.EventSystems: EventSystem, pointer event data, UIBehaviour and the handler interfaces;
// Pointer sends the player's clicks and drags to the handlers as Unity's input module would.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            /// <summary>
            /// Only Left exists here; Unity's enum also has Right and Middle.
            /// </summary>
            Left = 0
        }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        /// <summary>
        /// Always null here; Unity gives the camera of the canvas that took the press, and null
        /// only for a screen-space overlay canvas.
        /// </summary>
        public Camera pressEventCamera => null;
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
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
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;

        // Every Unity UI scene holds an EventSystem; when none is there one is made.
        public static EventSystem current
        {
            get
            {
                // Unity's getter returns null in this case instead of making one.
                if (_current == null)
                {
                    _current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
            set { _current = value; }
        }

        public int pixelDragThreshold { get; set; } = 10;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_current == null)
            {
                _current = this;
            }
        }
    }

    // Sends an event to the handlers on an object, as Unity's ExecuteEvents does.
    internal static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, PointerEventData eventData);

        // Calls the function on every enabled handler of T on target; true when there was one.
        public static bool Execute<T>(GameObject target, PointerEventData eventData, EventFunction<T> functor)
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
        public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData eventData, EventFunction<T> callbackFunction)
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }
            return handler;
        }

        public static GameObject GetEventHandler<T>(GameObject root)
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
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
            // Every CanvasGroup up to the root counts here; Unity stops the walk above a group
            // whose ignoreParentGroups is set.
            for (var t = go.transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static PointerEventData Press(GameObject go)
        {
            var data = new PointerEventData { position = go.transform.position, pointerEnter = go };
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
            data.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            return data;
        }

        internal static void Click(GameObject go)
        {
            var data = Press(go);
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (clickHandler != null && clickHandler == data.pointerPress)
            {
                ExecuteEvents.Execute<IPointerClickHandler>(clickHandler, data, (h, d) => h.OnPointerClick(d));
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
                ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                Release(from, data);
                return;
            }
            data.pointerDrag = dragged;
            // OnDrag comes just once, at the target, and pixelDragThreshold is not consulted;
            // Unity starts a drag only past that threshold and sends OnDrag each frame the pointer
            // moves.
            ExecuteEvents.Execute<IBeginDragHandler>(dragged, data, (h, d) => h.OnBeginDrag(d));
            data.position = to.transform.position;
            Release(from, data);
            data.pointerEnter = to;
            ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(to, data, (h, d) => h.OnPointerEnter(d));
            ExecuteEvents.Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
            ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
            ExecuteEvents.ExecuteHierarchy<IDropHandler>(to, data, (h, d) => h.OnDrop(d));
            ExecuteEvents.Execute<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag(d));
            data.pointerDrag = null;
            Release(to, data);
        }

        private static void Release(GameObject go, PointerEventData data)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
        }
    }
}
