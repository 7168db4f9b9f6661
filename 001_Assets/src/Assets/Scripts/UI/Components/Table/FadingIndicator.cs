/*
 * Measures how far an item lies from a border and from a fading-start point along one scroll axis;
 * the horizontal subclass uses x positions. DistanceSign flips the distances for backward
 * scrolling, so both directions use the same sign convention.
 */
namespace PokerKO.UI.Components.Table
{
    using System;
    using UnityEngine;

    [Serializable]
    public abstract class FadingIndicator
    {
        [SerializeField]
        protected Transform _border;
        [SerializeField]
        protected Transform _fadingStart;
        
        protected readonly int DistanceSign;

        /// <summary>
        /// An indicator without an assigned border is treated as not set up.
        /// </summary>
        public bool IsImplemented { get { return null != this._border; } }

        protected FadingIndicator(bool isForwardScrolling)
        {
            // +1 for forward and -1 for backward; for example, an item at x 5 and a border at x 2
            // give 3 forward and -3 backward.
            this.DistanceSign = isForwardScrolling ? 1 : -1;
        }

        public abstract float GetTotalDistanceToBorder();

        public abstract float GetItemDistanceToBorder(Vector3 itemPosition);

        public abstract float GetItemDistanceToFadingStart(Vector3 itemPosition);
    }

    [Serializable]
    public sealed class HorizontalFadingIndicator : FadingIndicator
    {
        public HorizontalFadingIndicator(bool isForwardScrolling)
            : base(isForwardScrolling){ }

        public override float GetTotalDistanceToBorder()
        {
            return (this._fadingStart.position.x - this._border.position.x) * this.DistanceSign;
        }

        public override float GetItemDistanceToBorder(Vector3 itemPosition)
        {
            return (itemPosition.x - this._border.position.x) * this.DistanceSign;
        }

        public override float GetItemDistanceToFadingStart(Vector3 itemPosition)
        {
            return (itemPosition.x - this._fadingStart.position.x) * this.DistanceSign;
        }
    }
}
