/*
 * Holds references to the quick-play window's UI elements, most of them internal so other classes
 * in the assembly can drive them directly. SetProfile fills either the player side or the opponent
 * side: the profile and stats controllers get the same user as their model, and the name text is
 * set from its UserName. Passing null clears both controllers and returns before the name step, so
 * the previous name text stays.
 */
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyPlayNowSubMenuView : MGComponent
    {
        [SerializeField]
        private ProfileController _userProfileController;
        [SerializeField]
        private PlayerStatsController _userStatsController;
        [SerializeField]
        private Text _userName;
        [SerializeField]
        private ProfileController _opponentProfileController;
        [SerializeField]
        private PlayerStatsController _opponentStatsController;
        [SerializeField]
        internal Text OpponentName;
        [SerializeField]
        internal GameObject GhostStatsText;
        [SerializeField]
        internal GameObject GhostStatsSandClock;
        [SerializeField]
        internal GameObject OpponentStats;
        [SerializeField]
        internal GameObject OpponentGhostStats;
        [SerializeField]
        internal GameObject BuyInPlayPanel;
        [SerializeField]
        internal GameObject ProgressPanel;
		[SerializeField]
		internal GameObject AnimatedBackground;
        [SerializeField]
        internal GameObject TitleGameObject;
        [SerializeField]
        internal Slider ProgressSlider;
        [SerializeField]
        internal Text Caption;
        [SerializeField]
        internal TextedButton PlayButton;
        [SerializeField]
        internal ExtendedButton IncreaseBuyInButton;
        [SerializeField]
        internal ExtendedButton DecreaseBuyInButton;
        [SerializeField]
        internal ExtendedButton CloseButton;
        [SerializeField]
        internal Text BuyInText;

        public void SetProfile(bool isPlayerProfile, ExtendedUser profile)
        {
            // True selects the user's controllers and _userName; false selects the opponent's
            // controllers and OpponentName.
            var profileController = isPlayerProfile ? _userProfileController : _opponentProfileController;
            var statsController = isPlayerProfile ? _userStatsController : _opponentStatsController;

            profileController.Model = profile;
            statsController.Model = profile;

            if(profile == null)
                return;

            var nameTextComponent = isPlayerProfile ? _userName : OpponentName;
            nameTextComponent.text = profile.UserName;
        }

    }
}
