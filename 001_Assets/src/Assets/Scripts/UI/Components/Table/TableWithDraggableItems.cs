/*
 * Splits a drag on the table between scrolling and dragging item cells. Movement is added up until
 * one axis passes the threshold: horizontal movement routes the gesture to the focused draggable
 * cells, vertical movement to the scroll rect. Begin, drag and end events go to each visible cell
 * that implements IDraggableCell and reports focus.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PokerKO.UI.Components.Table
{
    public sealed class TableWithDraggableItems : Table,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Distance along one axis, in pointer position units, needed before the gesture direction
        /// is fixed.
        /// </summary>
        private const int kSwipeThreshold = 5;

        private Vector2 _lastDragPosition;
        private Vector2 _accumulatedSwipeDistance;
        private bool _isScrollDragging;
        private bool _scrollDirectionAssigned;

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Scrolling stays allowed until the direction is known.
            View.ScrollRect.IsScrollableDrag = true;
            _lastDragPosition = eventData.position;
            _accumulatedSwipeDistance = Vector3.zero;
            // The direction is detected afresh for each new gesture.
            _scrollDirectionAssigned = false;
            if (IsDraggableCells())
            {
                var draggableCells = GetVisibleViewsList().Cast<IDraggableCell>().Where(c => c.IsFocused);
                foreach (var cell in draggableCells)
                {
                    cell.OnCellBeginDrag(eventData);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_scrollDirectionAssigned)
            {
                _accumulatedSwipeDistance += eventData.position - _lastDragPosition;
                // X is checked first, so if both axes cross the threshold on the same event the
                // drag counts as horizontal. Example: deltas (4, 3) then (3, 1) add up to (7, 4),
                // which fixes a horizontal, non-scrolling drag.
                if (Mathf.Abs(_accumulatedSwipeDistance.x) > kSwipeThreshold)
                {
                    _isScrollDragging = false;
                    _scrollDirectionAssigned = true;
                }
                else if (Mathf.Abs(_accumulatedSwipeDistance.y) > kSwipeThreshold)
                {
                    _isScrollDragging = true;
                    _scrollDirectionAssigned = true;
                }

                _lastDragPosition = eventData.position;
            }
            else
            {
                // Tables without draggable cells always scroll.
                View.ScrollRect.IsScrollableDrag = _isScrollDragging || !IsDraggableCells();
                if (!_isScrollDragging && IsDraggableCells())
                {
                    var draggableCells = GetVisibleViewsList().Cast<IDraggableCell>().Where(c => c.IsFocused);
                    foreach (var cell in draggableCells)
                    {
                        cell.OnCellDrag(eventData);
                    }
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // End is sent to focused cells even if the gesture turned out to be a scroll.
            if (IsDraggableCells())
            {
                var draggableCells = GetVisibleViewsList().Cast<IDraggableCell>().Where(c => c.IsFocused);
                foreach (var cell in draggableCells)
                {
                    cell.OnCellEndDrag(eventData);
                }
            }
        }

        private bool IsDraggableCells()
        {
            var cell = GetVisibleViewsList().FirstOrDefault();

            // Only the first visible cell's type is checked; the casts in the handlers expect
            // every visible cell to implement IDraggableCell.
            return null != cell && cell.GetType().GetInterfaces().Contains(typeof(IDraggableCell));
        }
    }
}
