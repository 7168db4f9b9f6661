/*
 * Fills one top-player table row with rank, name, win count and avatar. The rank glow and the
 * avatar glow are tinted with the colour set for the tournament's game type. An empty model clears
 * the texts and the profile.
 */
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using PokerKO.UI.Components.Table;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.TournamentTopPlayerItem
{
    public sealed class TournamentTopPlayerItemCell : TableCellController<TournamentTopPlayerItemCellModel>
    {
        private const string kWinsFormat = "{0} wins";

        [SerializeField]
        private Text _index;
        [SerializeField]
        private Text _name;
        [SerializeField]
        private Text _wins;
        [SerializeField]
        private Image _indexGlow;
        [SerializeField]
        private ColoredProfileController _profileController;

        protected override void OnCellModelChanged(TournamentTopPlayerItemCellModel cellModel)
        {
            // The game-type colour is shared by the rank glow and the profile glow.
            var tournamentColor = (Color)AppConfig.ColorsConfig.TournamentColors[cellModel.GameType];
            _index.text = cellModel.Index.ToString();
            _indexGlow.color = tournamentColor;
            _name.text = cellModel.TopUserProfile.UserName;
            // For example, 12 wins is shown as "12 wins".
            _wins.text = string.Format(kWinsFormat, cellModel.TopUserProfile.Wins);
            _profileController.Model = cellModel.TopUserProfile;
            _profileController.SetGlowColor(tournamentColor);
        }

        protected override void OnApplyEmptyCellModel()
        {
            _index.text = string.Empty;
            _name.text = string.Empty;
            _wins.text = string.Empty;
            _profileController.Model = null;
        }
    }
}
