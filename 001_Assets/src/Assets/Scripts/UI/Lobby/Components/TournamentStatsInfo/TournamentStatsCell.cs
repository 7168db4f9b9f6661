/*
 * Renders one row of the tournament stats table from a ring's stats: the ring's name and image for
 * its level, plus cyan glows. A ring at level 0 gets a locked look with clicks turned off. An
 * empty cell model hides the row.
 */
using SyroLio.UI.Atlas;
using PokerKO.UI.Components.Table;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.TournamentStatsInfo
{
    public sealed class TournamentStatsCell : TableCellController<TournamentStatsCellModel>
    {
        [SerializeField]
        private Text _ringName;
        [SerializeField]
        private ExtendedImage _ringImage;
        [SerializeField]
        private Image _ringGlowImage;
        [SerializeField]
        private Image _dropDownIconGlowImage;
        [SerializeField]
        private GameObject _dropDownIcon;

        #region Unity callbacks

        protected override void OnStart()
        {
            base.OnStart();

            ReassignButtonClickHandler();
        }

        #endregion

        protected override void OnCellModelChanged(TournamentStatsCellModel cellModel)
        {
            // Level 0 still uses level 1 for the name and image lookup, so a locked ring shows the
            // first ring in the loser colour.
            var imageRingLevel = Math.Max(1, cellModel.Stats.Level);

            gameObject.SetActive(true);
            _ringName.text = AppConfig.TextsConfig.Config.TournamentTextInfo[cellModel.Stats.Type].RingNameByLevel[imageRingLevel];
            _ringGlowImage.color = AppConfig.ColorsConfig.Cyan;
            _dropDownIconGlowImage.color = AppConfig.ColorsConfig.Cyan;

            var ringImageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, cellModel.Stats.Type, imageRingLevel);
            // Locked rings hide the drop-down icon and the glow.
            _dropDownIcon.gameObject.SetActive(!cellModel.IsLockedRing);
            _ringGlowImage.gameObject.SetActive(!cellModel.IsLockedRing);
            _ringImage.Image.sprite = Resources.Load<Sprite>(ringImageName);
            _ringImage.Image.color = cellModel.IsLockedRing ? AppConfig.ColorsConfig.kLoserHandColor : (Color32)Color.white;
            _ringName.color = cellModel.IsLockedRing ? AppConfig.ColorsConfig.kLoserHandColor : (Color32)Color.white;

            // Rows for locked rings don't pass clicks on.
            BroadcastClicks = !cellModel.IsLockedRing;
        }

        /// <summary>
        /// Empty rows are hidden; OnCellModelChanged shows them again.
        /// </summary>
        protected override void OnApplyEmptyCellModel()
        {
            gameObject.SetActive(false);
        }
    }
}
