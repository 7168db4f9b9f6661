/*
 * Table cell model for one top-player row: rank index, tournament game type and the top user's
 * profile. The parameterless constructor leaves these unset until OnModelDataWasLoaded copies them
 * from another instance.
 */
using PokerKO.UI.Components.Table;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.TournamentTopPlayerItem
{
    public sealed class TournamentTopPlayerItemCellModel : TableCellModel
    {
        public TournamentTopPlayerItemCellModel() {} 

        public TournamentTopPlayerItemCellModel(int index, GameType tournamentType, TournamentTopUser topUserProfile)
        {
            Index = index;
            GameType = tournamentType;
            TopUserProfile = topUserProfile;
        }

        public int Index { get; private set; }

        public GameType GameType { get; private set; }

        public TournamentTopUser TopUserProfile { get; private set; }

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // The first data item must be a TournamentTopPlayerItemCellModel, or the cast throws.
            var cellModel = (TournamentTopPlayerItemCellModel)data[0];
            Index = cellModel.Index;
            TopUserProfile = cellModel.TopUserProfile;
            GameType = cellModel.GameType;
        }
    }
}
