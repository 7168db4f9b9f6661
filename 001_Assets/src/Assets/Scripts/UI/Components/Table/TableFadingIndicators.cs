/*
 * Holds the four edge fading indicators that the table reads when fading cells. Also defines the
 * vertical indicator, which measures signed y distances between an item, the fading start and the
 * border.
 */
using System;
using UnityEngine;

namespace PokerKO.UI.Components.Table
{
    [Serializable]
    public sealed class TableFadingView
    {
        public HorizontalFadingIndicator Left = new HorizontalFadingIndicator(true);
        public HorizontalFadingIndicator Right = new HorizontalFadingIndicator(false);
        public VerticalFadingIndicator Top = new VerticalFadingIndicator(false);
        public VerticalFadingIndicator Bot = new VerticalFadingIndicator(true);
    }

    [Serializable]
    public sealed class VerticalFadingIndicator : FadingIndicator
    {
        public VerticalFadingIndicator(bool isForwardScrolling) : base(isForwardScrolling)
        {
        }

        public override float GetTotalDistanceToBorder()
        {
            // Each distance is a y difference multiplied by DistanceSign, so all three results
            // share one sign convention and the item's distance to the border can be divided by
            // this total.
            return (_fadingStart.position.y - _border.position.y) * DistanceSign;
        }

        public override float GetItemDistanceToBorder(Vector3 itemPosition)
        {
            return (itemPosition.y - _border.position.y) * DistanceSign;
        }

        public override float GetItemDistanceToFadingStart(Vector3 itemPosition)
        {
            return (itemPosition.y - _fadingStart.position.y) * DistanceSign;
        }
    }
}
