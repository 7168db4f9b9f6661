/*
 * Holds the InboxItem that InboxItemCell displays, taken from the first element of the loaded
 * data; the cast throws for another type.
 */
using PokerKO.UI.Components.Table;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.InboxGiftItem
{
    public sealed class InboxItemCellModel : TableCellModel
    {
        #region Properties

        public InboxItem GiftItem { get; private set; }

        #endregion

        #region Protected Methods

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            GiftItem = (InboxItem) data[0];
        }

        #endregion
    }
}
