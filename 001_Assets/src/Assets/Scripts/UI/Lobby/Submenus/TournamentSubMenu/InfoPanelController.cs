/*
 * Fills the tournament info panel for one GameType from the colour, text and tournament configs,
 * and tints every icon glow with the tournament colour.
 */
using SyroLio.UI;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu
{
    public sealed class InfoPanelController : MGComponent
    {
        #region Constants

        private const string kExperienceRewardFormat = "+{0} XP";

        #endregion


        #region Unity Editor

        [SerializeField]
        private Text _playerCount;
        [SerializeField]
        private Text _ruleSet;
        [SerializeField]
        private Text _experienceReward;
        [SerializeField]
        private Text _specialInfo;
        [SerializeField]
        private Text _caption;
        [SerializeField]
        private Image[] _iconGlowArray;
        [SerializeField]
        private GameObject _specialInfoPanel;

        #endregion


        #region Public Methods

        public void SetTournamentType(GameType type)
        {
            foreach (var item in _iconGlowArray)
            {
                item.color = AppConfig.ColorsConfig.TournamentColors[type];
            }

            // The player count comes from the tournament config, while its wording comes from the
            // texts config.
            _playerCount.text = string.Format(
                AppConfig.TextsConfig.Config.TournamentInfoStrings.TournamentPlayerCount,
                AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[type].PlayerCount);

            _ruleSet.text = AppConfig.TextsConfig.Config.TournamentTextInfo[type].RuleSet;

            // The XP reward is the tournament buy-in divided by the chips per experience point. A
            // buy-in of 1000 with 10 chips per point gives "+100 XP".
            _experienceReward.text = string.Format(
                kExperienceRewardFormat,
                AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[type].BuyIn / AppConfig.ExperienceConfig.Config.BuyInChipsPerExperiencePoint);
            _specialInfo.text = AppConfig.TextsConfig.Config.TournamentTextInfo[type].AdditionalInfo;
            _caption.text = AppConfig.TextsConfig.Config.TournamentInfoStrings.TournamentInfo;

            // The special info panel is shown only when the type has additional info text.
            _specialInfoPanel.SetActive(_specialInfo.text != string.Empty);
        }

        #endregion
    }
}
