/*
 * Shows a chip stack image chosen by bet modifier.
 */
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
    public sealed class CardPlayerBetItem : MGComponent
    {
        private const string kBetNameFormat = "ChipStack{0}";

        [SerializeField]
        private ExtendedImage _image;

        public CardPlayerBetItem()
        {
        }

        public void SetBet(int modifier)
        {
            // Loads a sprite from Resources by modifier, e.g. modifier 2 loads "ChipStack2".
            _image.Image.sprite = Resources.Load<Sprite>(string.Format(kBetNameFormat, modifier));
        }
    }
}
