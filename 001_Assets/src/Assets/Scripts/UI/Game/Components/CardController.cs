/*
 * Renders one playing card from a CardModel: suit-colored rank text, suit sprites, a card back
 * whose opacity depends on whether the card is hidden and whose card it is, and a grey face for
 * inactive cards. A null model deactivates the card object. CardModel wraps a domain Card with the
 * user flag, and IsHidden follows the card's open state rather than a stored flag.
 */
using System;
using System.Collections.Generic;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PokerKO.UI.Game.Components
{
    [ActivationWithModel]
    public sealed class CardController : MGComponentWithModel<CardModel>
    {
        private const float kUserHiddenCardAlpha = 0.5f;

        private readonly Color32 _spadesColor = new Color32(30, 30, 30, 255);
        private readonly Color32 _heartsColor = new Color32(255, 0, 0, 255);
        private readonly Color32 _diamondsColor = new Color32(0, 128, 215, 255);
        private readonly Color32 _clubsColor = new Color32(43, 115, 30, 255);
        private readonly Color32 _inactiveColor = new Color32(193, 193, 193, 255);

        private readonly Dictionary<CardSuit, Color32> _colorMap;

        [SerializeField]
        private CanvasGroup _baseBack;
        [SerializeField]
        private Image _baseFront;
        [SerializeField]
        private ExtendedImage[] _suits;
        [SerializeField]
        private Text[] _text;

        
        public CardController()
        {
            // Field initializers run before this body, so the color fields are already set when
            // the map is built. Card.Suit must be one of these four keys or the lookup throws.
            _colorMap = new Dictionary<CardSuit, Color32>(){
                {CardSuit.Clubs, _clubsColor},
                {CardSuit.Spades, _spadesColor},
                {CardSuit.Hearts, _heartsColor},
                {CardSuit.Diamonds, _diamondsColor}
            };
        }

        protected override void OnApplyModel(CardModel model)
        {
            base.OnApplyModel(model);
            gameObject.SetActive(null != model);
        }

        protected override void OnModelChanged(CardModel model)
        {
            bool isHidden = model.IsHidden && model.IsUserCard == false;
            bool isHiddenUser = model.IsHidden && model.IsUserCard;

            // Opponents' hidden cards show a fully opaque back; the user's own hidden cards show a
            // half-transparent back so the face stays visible; open cards hide the back.
            if (isHidden)
            {
                _baseBack.alpha = 1f;
            }
            else if (isHiddenUser)
            {
                _baseBack.alpha = kUserHiddenCardAlpha;
            }
            else
            {
                _baseBack.alpha = 0f;
            }

            foreach (Text text in _text)
            {
                text.color = _colorMap[model.Card.Suit];
                text.text = model.Card.Number.GetDescription();
            }

            // Sprites are loaded from Resources by the suit's enum name, e.g. CardSuit.Hearts
            // loads "Hearts".
            foreach (ExtendedImage image in _suits)
            {
                image.Image.sprite = Resources.Load<Sprite>(model.Card.Suit.ToString());
            }

            _baseFront.color = model.IsInactive ? _inactiveColor : (Color32) Color.white;
        }
    }

    public sealed class CardModel : SyroLio.Core.Observable
    {
        public Card Card;
        public readonly bool IsUserCard;

        public CardModel(Card card, bool isUserCard)
        {
            Card = card;
            IsUserCard = isUserCard;
            // Opponent cards start inactive and user cards start active.
            IsInactive = !isUserCard;
        }

        public bool IsHidden
        {
            get { return !Card.IsOpen; }
        }

        public bool IsInactive { get; set; }
    }
}
