/*
 * Holds the InboxChallengeItem that InboxChallengeItemCell displays, taken from the first element
 * of the loaded data; the cast throws for any other type.
 */
using PokerKO.UI.Components.Table;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.InboxChallenge
{
    public sealed class InboxChallengeItemCellModel : TableCellModel
    {
        #region Properties

        public InboxChallengeItem ChallengeItem { get; private set; }

        #endregion

        #region Protected Methods

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            ChallengeItem = (InboxChallengeItem) data[0];
        }

        #endregion
    }
}
