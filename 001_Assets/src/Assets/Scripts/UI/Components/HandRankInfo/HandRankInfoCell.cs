/*
 * Fills one hand-rank row from its model: a badge sprite named after the rank, a glow tinted with
 * the configured colour for that rank, the rank name spelled out from the enum, and the experience
 * text. An empty model hides the whole row instead.
 */
using System.Text.RegularExpressions;
using PokerKO.UI.Components.Table;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components.HandRankInfo
{
    /// <summary>
    ///     A row of the hand ranks submenu: the rank's badge and name, and the experience a won hand of it brings.
    /// </summary>
    public sealed class HandRankInfoCell : TableCellController<HandRankInfoCellModel>
    {
        private const string kRankNameImageFormat = "RankBaseName{0}";

        [SerializeField]
        private ExtendedImage _rankImage;
        [SerializeField]
        private Image _glow;
        [SerializeField]
        private Text _name;
        [SerializeField]
        private Text _experience;

        protected override void OnCellModelChanged(HandRankInfoCellModel cellModel)
        {
            gameObject.SetActive(true);
            // The sprite name is the format filled with the enum name, such as
            // RankBaseNameFiveOfAKindKO.
            _rankImage.SetSprite(string.Format(kRankNameImageFormat, cellModel.RankType));
            _glow.color = AppConfig.ColorsConfig.HandRanksColors[cellModel.RankType];
            // The glow is hidden when the rank's colour equals the configured zero-alpha colour.
            _glow.enabled = AppConfig.ColorsConfig.HandRanksColors[cellModel.RankType] != AppConfig.ColorsConfig.kZeroAlpha;
            // "FiveOfAKindKO" -> "FIVE OF A KIND KO"
            _name.text = Regex.Replace(cellModel.RankType.ToString(), "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ").ToUpperInvariant();
            // A reward of zero or less shows no text.
            _experience.text = cellModel.Experience > 0 ? UIService.FormExperienceRewardText(cellModel.Experience) : string.Empty;
        }

        protected override void OnApplyEmptyCellModel()
        {
            gameObject.SetActive(false);
        }
    }
}
