/*
 * Fills one row of the knockout-opponents table from its cell model: the row number, the
 * opponent's user name, a score string and colours that depend on whether the user won that match.
 * The opponent record is also handed to the profile controller. An empty cell clears the texts and
 * the profile and resets the result image to white.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament.Components.KnockoutOpponentItem
{
    public sealed class KnockoutOpponentItemCell : TableCellController<KnockoutOpponentItemCellModel>
    {
        [SerializeField] private Image _resultImage;
        [SerializeField] private Text _index;
        [SerializeField] private Text _name;
        [SerializeField] private Text _result;
        [SerializeField] private ProfileController _profileController;
        /// <summary>
        /// Teal-green text for a won match; a lost match uses white text on a red result image
        /// instead.
        /// </summary>
        private readonly Color32 _victoryResultTextColor = new Color32(0, 129, 117, 255);


        protected override void OnCellModelChanged(KnockoutOpponentItemCellModel cellModel)
        {
            _index.text = cellModel.Index.ToString();
            _name.text = cellModel.OpponentProfile.UserName;
            // Both format strings get the user's score first and the opponent's second, so a 3–1
            // win passes 3 then 1 to the win string.
            string resultText = cellModel.OpponentProfile.IsUserVictory ? string.Format(AppConfig.TextsConfig.Config.TournamentResultStrings.KnockoutOpponentWin, cellModel.OpponentProfile.UserScore, cellModel.OpponentProfile.OpponentScore) : string.Format(AppConfig.TextsConfig.Config.TournamentResultStrings.KnockoutOpponentLoss, cellModel.OpponentProfile.UserScore, cellModel.OpponentProfile.OpponentScore);
            _result.text = resultText;
            _result.color = cellModel.OpponentProfile.IsUserVictory ? (Color)_victoryResultTextColor : Color.white;
            _resultImage.color = cellModel.OpponentProfile.IsUserVictory ?  Color.white : Color.red;
            _profileController.Model = cellModel.OpponentProfile;
        }

        protected override void OnApplyEmptyCellModel()
        {
            _index.text = String.Empty;
            _name.text = String.Empty;
            _result.text = String.Empty;
            _resultImage.color = Color.white;
            _profileController.Model = null;
        }
    }
}
