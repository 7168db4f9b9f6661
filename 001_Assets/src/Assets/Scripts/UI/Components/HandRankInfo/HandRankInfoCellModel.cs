/*
 * Holds one hand rank and its experience reward for a HandRankInfoCell. Values come from the
 * constructor, or are copied from another instance when model data is loaded.
 */
using PokerKO.Domain;
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Components.HandRankInfo
{
    public sealed class HandRankInfoCellModel : TableCellModel
    {
        public HandRankInfoCellModel()
        {
        }

        public HandRankInfoCellModel(HandRankType rankType, int experience)
        {
            RankType = rankType;
            Experience = experience;
        }

        public HandRankType RankType { get; private set; }

        // experience a won hand of this rank brings
        public int Experience { get; private set; }

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // data[0] must be a HandRankInfoCellModel; any other type throws on the cast.
            var cell = (HandRankInfoCellModel) data[0];
            RankType = cell.RankType;
            Experience = cell.Experience;
        }
    }
}
