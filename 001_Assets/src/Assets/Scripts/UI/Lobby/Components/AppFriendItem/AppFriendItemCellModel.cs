/*
 * Holds the AppFriendUser shown by one AppFriendItemCell, set by the constructor or when a data
 * provider loads a page.
 */
using PokerKO.UI.Components.Table;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.AppFriendItem
{
    public sealed class AppFriendItemCellModel : TableCellModel
    {
        #region Properties

        public AppFriendItemCellModel() { }

        public AppFriendItemCellModel(AppFriendUser profile)
        {
            FacebookFriendProfile = profile;
        }

        public AppFriendUser FacebookFriendProfile { get; private set; }

        #endregion

        #region Protected Methods

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // data[0] must be an AppFriendUser; AppFriendItemsDataProvider wraps each item in a
            // one-element array.
            FacebookFriendProfile = (AppFriendUser) data[0];
        }

        #endregion
    }
}
