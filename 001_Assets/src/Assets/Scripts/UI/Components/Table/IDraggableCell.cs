using UnityEngine.EventSystems;

namespace PokerKO.UI.Components.Table
{
    // A table cell that can be dragged sideways out of its table (TableWithDraggableItems passes on the drag
    // to the focused cells when the swipe is not a scroll).
    public interface IDraggableCell
    {
        bool IsFocused { get; }

        /// <summary>
        /// The PointerEventData is passed on exactly as the table received it.
        /// </summary>
        void OnCellBeginDrag(PointerEventData eventData);

        void OnCellDrag(PointerEventData eventData);

        void OnCellEndDrag(PointerEventData eventData);
    }
}
