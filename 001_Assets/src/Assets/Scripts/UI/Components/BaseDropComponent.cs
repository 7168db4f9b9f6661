/*
 * Relays Unity's drop, pointer-enter and pointer-exit events on this object to the
 * BaseDragComponent being dragged, passing itself so the dragged item knows which target it is
 * over or was dropped on. GetDragComponent reads the pointer's drag object and hands back its
 * BaseDragComponent only when there is one and it reports itself interactable; in every other case
 * each handler does nothing. The handlers are virtual, so subclasses can add to them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PokerKO.UI.Components
{
    /// <summary>
    /// Where a BaseDragComponent can be dropped: tells the dragged component when the pointer enters or leaves
    /// this place while dragging, and when it is dropped here.
    /// </summary>
    public class BaseDropComponent : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public virtual void OnDrop(PointerEventData eventData)
        {
            var dragComponent = GetDragComponent(eventData);
            if (null != dragComponent)
            {
                dragComponent.OnDrop(this);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            var dragComponent = GetDragComponent(eventData);
            if (null != dragComponent)
            {
                dragComponent.OnPointerEnter(this);
            }
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            var dragComponent = GetDragComponent(eventData);
            if (null != dragComponent)
            {
                dragComponent.OnPointerExit(this);
            }
        }

        /// <summary>
        /// Yields null for a null pointerDrag, an object without a BaseDragComponent, or one that
        /// is not interactable, so callers drop the event.
        /// </summary>
        private static BaseDragComponent GetDragComponent(PointerEventData eventData)
        {
            var dragged = eventData.pointerDrag;
            if (null == dragged)
            {
                return null;
            }

            var dragComponent = dragged.GetComponent<BaseDragComponent>();
            return null != dragComponent && dragComponent.IsInteractable() ? dragComponent : null;
        }
    }
}
