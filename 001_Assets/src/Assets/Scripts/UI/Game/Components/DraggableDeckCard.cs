/*
 * Lets the player drag a translucent copy of the deck card across the UI while dragging is
 * enabled. On drag start it clones its own game object onto the nearest parent Canvas, then moves
 * that clone under the pointer on each drag event. The clone is destroyed when the drag ends, when
 * dragging is disabled, or when this component is disabled or destroyed.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PokerKO.UI.Game.Components
{
	public sealed class DraggableDeckCard : MGComponent, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		private GameObject _draggingIcon;
		private RectTransform _draggingPlane;

		private bool _isDraggable;

		protected override void OnDisable()
		{
			base.OnDisable();

			if (null != _draggingIcon)
			{
				Destroy(_draggingIcon);
				_draggingIcon = null;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (null != _draggingIcon)
			{
				Destroy(_draggingIcon);
				_draggingIcon = null;
			}
		}

		public void SetActiveDraggableCard(bool isEnabled)
		{
			_isDraggable = isEnabled;
			if (!isEnabled && null != _draggingIcon)
			{
				Destroy(_draggingIcon);
				_draggingIcon = null;
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!_isDraggable)
			{
				return;
			}

			InitiateDrag(eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (!_isDraggable || _draggingIcon == null)
			{
				return;
			}

			SetDraggedPosition(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_draggingIcon != null)
			{
				Destroy(_draggingIcon);
			}
		}

		private void InitiateDrag(PointerEventData eventData)
		{
			if (!_isDraggable)
			{
				return;
			}
			
			var canvas = GameObjectUtils.FindInParents<Canvas>(gameObject);
			if (canvas == null)
			{
				return;
			}

			// The clone is placed last among the canvas children so it draws above the other UI.
			_draggingIcon = Instantiate(gameObject);
			_draggingIcon.transform.SetParent(canvas.transform, false);
			_draggingIcon.transform.SetAsLastSibling();

			_draggingPlane = canvas.transform as RectTransform;

			var dragCanvasGroup = _draggingIcon.AddComponent<CanvasGroup>();
			// Turning off raycasts on the clone lets pointer events reach the UI under it, so the
			// dragged copy does not block what is beneath.
			dragCanvasGroup.blocksRaycasts = false;
			dragCanvasGroup.alpha = .75f;

			SetDraggedPosition(eventData);
		}

		private void SetDraggedPosition(PointerEventData data)
		{
			// The pointer's current RectTransform becomes the plane, so the clone takes the
			// position and rotation of whatever surface it is over.
			if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
			{
				_draggingPlane = data.pointerEnter.transform as RectTransform;
			}

			var rt = _draggingIcon.transform as RectTransform;
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_draggingPlane, data.position, data.pressEventCamera, out var worldPos))
			{
				rt.position = worldPos;
				rt.rotation = _draggingPlane.rotation;
			}
		}
	}
}
