/*
 * Selectable that shows a floating icon of DraggingSprite during a drag and reports drop-target
 * interaction through three events. The drag methods create the icon on begin, move it on each
 * drag update and destroy it on end, and all of them do nothing while the component is not
 * interactable. Drop targets call OnDrop, OnPointerEnter and OnPointerExit, which raise Dropped,
 * PointerEntered and PointerExit with this component and the target. The icon is also destroyed on
 * disable or destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace PokerKO.UI.Components
{
    public class BaseDragComponent : Selectable
    {
        public event System.Action<BaseDragComponent, BaseDropComponent> Dropped;

        public event System.Action<BaseDragComponent, BaseDropComponent> PointerEntered;

        public event System.Action<BaseDragComponent, BaseDropComponent> PointerExit;

        [HideInInspector] 
        public Sprite DraggingSprite;

        /// <summary>
        /// When true, the icon follows whatever RectTransform the pointer is over and takes its
        /// rotation; when false, it is placed on the canvas plane.
        /// </summary>
        public bool DragOnSurfaces = true;

        public bool SetNativeSize = true;

        private GameObject _draggingIcon;

        private RectTransform _draggingPlane;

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

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsInteractable())
            {
                return;
            }

            InitiateDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData data)
        {
            if (!IsInteractable())
            {
                return;
            }

            if (_draggingIcon != null)
            {
                SetDraggedPosition(data);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!IsInteractable())
            {
                return;
            }

            if (_draggingIcon != null)
            {
                Destroy(_draggingIcon);
            }
        }

        protected void InitiateDrag(PointerEventData eventData)
        {
            // Without a parent Canvas no icon is made, and later drag updates skip moving it.
            var canvas = gameObject.FindInParents<Canvas>();

            if (canvas == null)
            {
                return;
            }

            // We have clicked something that can be dragged.
            // What we want to do is create an icon for this.
            _draggingIcon = new GameObject("icon");

            // Parenting to the canvas and moving to the last sibling makes the icon draw above the
            // canvas's other children.
            _draggingIcon.transform.SetParent(canvas.gameObject.transform, false);
            _draggingIcon.transform.SetAsLastSibling();

            var image = _draggingIcon.AddComponent<Image>();
            var canvasGroup = _draggingIcon.AddComponent<CanvasGroup>();
            // The icon does not block raycasts, so pointerEnter still reports the object under it
            // rather than the icon.
            canvasGroup.blocksRaycasts = false;

            image.sprite = DraggingSprite;
            if (SetNativeSize)
            {
                image.SetNativeSize();
            }

            _draggingPlane = DragOnSurfaces ? transform as RectTransform : canvas.transform as RectTransform;
            SetDraggedPosition(eventData);
        }

        private void SetDraggedPosition(PointerEventData data)
        {
            if (DragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            {
                _draggingPlane = data.pointerEnter.transform as RectTransform;
            }

            var rt = _draggingIcon.transform as RectTransform;
            Vector3 globalMousePos;
            // The icon moves only when the screen point maps onto the drag plane; otherwise it
            // keeps its last position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_draggingPlane, data.position,
                data.pressEventCamera, out globalMousePos))
            {
                rt.position = globalMousePos;
                rt.rotation = _draggingPlane.rotation;
            }
        }

        public virtual void OnDrop(BaseDropComponent dropComponent)
        {
            if (_draggingIcon != null)
            {
                Destroy(_draggingIcon);               
            }

            // Dropped fires even when no icon exists, for example when the drag started without a
            // canvas.
            if(Dropped != null)
            {
                Dropped.Invoke(this, dropComponent);
            }
        }

        public virtual void OnPointerEnter(BaseDropComponent dropComponent)
        {
            if(PointerEntered != null)
            {
                PointerEntered.Invoke(this, dropComponent);
            }
        }

        public virtual void OnPointerExit(BaseDropComponent dropComponent)
        {
            if(PointerExit != null)
            {
                PointerExit.Invoke(this, dropComponent);
            }
        }
    }
}
