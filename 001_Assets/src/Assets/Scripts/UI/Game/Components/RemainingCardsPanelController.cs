/*
 * Shows how many cards of each suit have not yet appeared, using one row of card views per suit
 * and a count text per suit. OnAwake maps each suit to its view array. On every model change, each
 * visible or user-owned card on the table hides the matching view, and the four counts are then
 * recomputed. The panel starts shifted right by kHorizontalOffset, and the button slides it
 * between that position and its original one with a tween. The button's listener is removed while
 * the tween runs and added back when it completes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.Domain;
using System;

namespace PokerKO.UI.Game.Components
{
    public sealed class RemainingCardsPanelController : MGComponentWithModel<RemainingCardsModel>
    {
        private const float kTweenDuraiton = 0.37f;
        private const float kHorizontalOffset = 230f;

        [SerializeField]
        private Text _heartsQuantity;

        [SerializeField]
        private Text _spadesQuantity;

        [SerializeField]
        private Text _diamondsQuantity;

        [SerializeField]
        private Text _clubsQuantity;

        [SerializeField]
        private ExtendedButton _button;

        /// <summary>
        /// Each array is indexed so that a card's Number counted from the top of the suit maps to a
        /// slot, and it must hold MaxCardsOfSameSuit views.
        /// </summary>
        [SerializeField]
        private RemainingCardView[] _remainingHearts = new RemainingCardView[AppConfig.GameConfig.MaxCardsOfSameSuit];
        [SerializeField]
        private RemainingCardView[] _remainingSpades = new RemainingCardView[AppConfig.GameConfig.MaxCardsOfSameSuit];
        [SerializeField]
        private RemainingCardView[] _remainingDiamonds = new RemainingCardView[AppConfig.GameConfig.MaxCardsOfSameSuit];
        [SerializeField]
        private RemainingCardView[] _remainingClubs = new RemainingCardView[AppConfig.GameConfig.MaxCardsOfSameSuit];

        /// <summary>
        /// The editor-placed x position, which counts as on screen; the hidden position is this
        /// plus kHorizontalOffset.
        /// </summary>
        private float _initialHorizontalPos;

        private Dictionary<CardSuit, RemainingCardView[]> _cardArrayMap;

        public ExtendedButton Button { get { return _button; } }

        protected override void OnAwake()
        {
            base.OnAwake();
            _cardArrayMap = new Dictionary<CardSuit, RemainingCardView[]>()
            {
                { CardSuit.Hearts,   _remainingHearts },
                { CardSuit.Spades,   _remainingSpades },
                { CardSuit.Diamonds, _remainingDiamonds },
                { CardSuit.Clubs,    _remainingClubs }
            };
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The position is recorded before the shift below, so later tweens can return to the
            // original layout.
            _initialHorizontalPos = CachedTransform.localPosition.x;
            _button.PointerClick.AddListener(OnButtonClicked);

            var offsetedHorizontalPos = _initialHorizontalPos + kHorizontalOffset;
            CachedTransform.localPosition = new Vector3(offsetedHorizontalPos, CachedTransform.localPosition.y, CachedTransform.localPosition.z);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _button.PointerClick.RemoveAllListeners();

            // Killing tweens without completing them means OnComplete callbacks, such as
            // OnTweenFinished, do not run after release.
            CachedTransform.DOKill();
        }

        protected override void OnModelChanged(RemainingCardsModel model)
        {
            // Hidden cards are skipped unless they belong to the user, so only cards the user can
            // see reduce the counts.
            foreach (var cardOnTable in model.CardsOnTable.Where(c => !c.IsHidden || c.IsUserCard))
            {
                // Slots run in reverse of Number: if MaxCardsOfSameSuit is 13, Number 0 maps to
                // index 12 and Number 12 maps to index 0.
                var cardIndex = AppConfig.GameConfig.MaxCardsOfSameSuit - (int)cardOnTable.Card.Number - 1;

                // Removing a view that is already removed only repeats the hide, so reapplying the
                // same cards does not change the counts.
                _cardArrayMap[cardOnTable.Card.Suit][cardIndex].RemoveCard();
            }

            // Counts come from the views, not the model, and since views cannot be restored the
            // numbers only go down.
            _heartsQuantity.text = _cardArrayMap[CardSuit.Hearts].Count(c => !c.WasRemoved).ToString();
            _spadesQuantity.text = _cardArrayMap[CardSuit.Spades].Count(c => !c.WasRemoved).ToString();
            _diamondsQuantity.text = _cardArrayMap[CardSuit.Diamonds].Count(c => !c.WasRemoved).ToString();
            _clubsQuantity.text = _cardArrayMap[CardSuit.Clubs].Count(c => !c.WasRemoved).ToString();
        }

        public void TogglePanel(TweenCallback callback = null)
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.RemainingCardsPanel, false);

            // IsOnScreen describes the state before the toggle: true slides the panel out to the
            // offset position, and false slides it back to the original position.
            if (Model.IsOnScreen)
            {
                var offsetedHorizontalPos = _initialHorizontalPos + kHorizontalOffset;

                //Move panel right
                CachedTransform.DOLocalMoveX(offsetedHorizontalPos, kTweenDuraiton).OnComplete(callback).Play();
            }

            else
            {
                //Move panel left
                CachedTransform.DOLocalMoveX(_initialHorizontalPos, kTweenDuraiton).OnComplete(callback).Play();
            }

            // The flag flips at once, before the tween finishes, so a second toggle during a tween
            // plans from the new state.
            Model.IsOnScreen = !Model.IsOnScreen;
        }

        private void OnButtonClicked()
        {
            // Removing the click listener during the tween ignores extra taps until
            // OnTweenFinished adds it back.
            _button.PointerClick.RemoveAllListeners();

            TogglePanel(OnTweenFinished);
        }

        private void OnTweenFinished()
        {
            _button.PointerClick.AddListener(OnButtonClicked);
        }
    }
}
