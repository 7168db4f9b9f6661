/*
 * Holds the data for one knockout-opponent row: a display index and the opponent record. The
 * values come either from the constructor or through the base model's data-loaded hook, which
 * copies them from another model of the same type.
 */
using System;
using PokerKO.Domain;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;

namespace PokerKO.UI.Tournament.Components.KnockoutOpponentItem
{
    public sealed class KnockoutOpponentItemCellModel : TableCellModel
    {
        /// <summary>
        /// Leaves Index at 0 and OpponentProfile null until data is loaded.
        /// </summary>
        public KnockoutOpponentItemCellModel()
        {
        }

        public KnockoutOpponentItemCellModel(TournamentKnockoutUser opponentProfile, int index)
        {
            OpponentProfile = opponentProfile;
            Index = index;
        }

        public int Index { get; private set; }

        public TournamentKnockoutUser OpponentProfile { get; private set; }

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // The first data argument must be a KnockoutOpponentItemCellModel, or this cast throws
            // InvalidCastException.
            KnockoutOpponentItemCellModel knockoutOpponentItemCellModel = (KnockoutOpponentItemCellModel)data[0];
            Index = knockoutOpponentItemCellModel.Index;
            OpponentProfile = knockoutOpponentItemCellModel.OpponentProfile;
        }
    }
}
