/*
 * One card slot in the remaining-cards panel that can be hidden once, marking it as removed; no
 * method here shows it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.Domain;

namespace PokerKO.UI.Game.Components
{
    public sealed class RemainingCardView : MGComponent
    {
        [SerializeField]
        public Image _backgroundImage;

        [SerializeField]
        public Image _suitImage;

        public bool WasRemoved
        {
            get;
            private set;
        }

        public void RemoveCard()
        {
            _backgroundImage.enabled = false;
            _suitImage.enabled = false;
            // The panel controller counts views where this flag is false to show how many cards of
            // each suit remain.
            WasRemoved = true;
        }
    }
}
