/*
 * Base for item cells shown inside table rows. It gives the table's edge fading an anchor point
 * and a canvas-group alpha, and it re-raises clicks of its button as a Clicked event.
 */
using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components.Table
{
    public abstract class TableCell : MGComponentWithModel<TableCellModel>
    {
        public event Action<TableCell> Clicked;

        [SerializeField] private Transform _fadingCenter;
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private ExtendedButton _button;

        public Transform FadingCenter
        {
            get
            {
                // Falls back to the cell's own transform when no anchor is assigned, and caches
                // that choice.
                if (null == _fadingCenter)
                {
                    _fadingCenter = transform;
                }

                return _fadingCenter;
            }
        }

        public ExtendedButton Button
        {
            get { return _button; }
        }

        protected bool BroadcastClicks { get; set; }

        protected TableCell()
        {
            // Clicks are broadcast by default; subclasses can switch this off.
            BroadcastClicks = true;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if (null != Button)
            {
                Button.PointerClick.RemoveAllListeners();
            }
        }


        public virtual void SetAlpha(float value)
        {
            _canvasGroup.alpha = value;
        }

        protected void ReassignButtonClickHandler()
        {
            if (null == Button)
            {
                return;
            }

            // Removing all listeners first keeps a single handler however often this is called,
            // but it also drops any listener added elsewhere.
            Button.PointerClick.RemoveAllListeners();
            Button.PointerClick.AddListener(OnButtonClicked);
        }

        protected virtual void OnButtonClickedHandler()
        {
        }

        private void OnButtonClicked()
        {
            // The subclass hook runs only when someone listens and broadcasting is on, and it runs
            // before Clicked is raised.
            if (null != Clicked && BroadcastClicks)
            {
                OnButtonClickedHandler();
                Clicked(this);
            }
        }
    }
}
