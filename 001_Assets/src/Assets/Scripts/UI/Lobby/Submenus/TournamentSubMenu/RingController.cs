/*
 * Draws one ring of a tournament track. SetRing sets the sprite, glow colour and locked mask by
 * comparing the ring's index with the player's level. SetRingMask then replaces the mask fill with
 * partial progress for the ring currently being earned.
 */
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu 
{
	public sealed class RingController : MGComponent {
		[SerializeField]
		private Image _ringGlow;

		[SerializeField]
		private ExtendedImage _ringImage;

        [SerializeField]
        private ExtendedImage _ringMask;
        
        public void SetRing(int index, GameType type, int level) 
        {
            // Ring numbers in sprite names start at 1, so index 0 loads ring 1.
            string boxName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat,
                                           type,
                                           index + 1);
            Sprite newSprite = Resources.Load<Sprite>(boxName);

            _ringImage.Image.sprite = newSprite;
            _ringMask.Image.sprite = newSprite;
            _ringGlow.color = AppConfig.ColorsConfig.TournamentColors[type];
            // Example with level 2: rings 0 and 1 glow and are unmasked, ring 2 has no glow and
            // mask 0, and rings 3 and up are fully masked.
            _ringGlow.enabled = level > index;
            _ringMask.Image.fillAmount = index > level ? 1 : 0;
        }
        
        /// <summary>
        /// Example: progress 1 with a requirement of 4 gives 1 - 0.25 = 0.75 masked. Progress is
        /// cast to float so the division is not truncated, and ring.Level must be a valid index
        /// into the requirement list.
        /// </summary>
        public void SetRingMask(TournamentRing ring) 
        {
            // set ring progress
            _ringMask.Image.fillAmount = 1f -
                (float)ring.Progress / AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[ring.Type].RingProgressRequirementByLevel[ring.Level];
        }
	}
}
