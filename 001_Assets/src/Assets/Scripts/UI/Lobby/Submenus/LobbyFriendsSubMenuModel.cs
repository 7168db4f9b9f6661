/*
 * Holds the state the friends pop-up shares: both data providers and table models, the friend
 * list, whether app friends are shown, and the non-app selection.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyFriendsSubMenuModel : Observable
    {
        public readonly AppFriendItemsDataProvider AppFriendItemsDataProvider;
        public readonly NonAppFriendItemsDataProvider NonAppFriendItemsDataProvider;
        public readonly TableModel AppFriendsTableModel;
        public readonly TableModel NonAppFriendsTableModel;
        public readonly FacebookFriendList FacebookFriendList;
        public readonly bool ShowAppFriends;
        /// <summary>
        /// The non-app selection is kept as this flag plus ToggledIdsList, the IDs whose state is
        /// the opposite of the flag.
        /// </summary>
        public bool SelectAllButtonSelectionState;
        public List<string> ToggledIdsList = new List<string>();

        /// <summary>
        /// True when the app-friend provider reports at least one item; the view uses it to choose
        /// between its two layouts.
        /// </summary>
        public bool IsNonZeroMode
        {
            get { return this.AppFriendItemsDataProvider.TotalItemsQuantity > 0; }
        }

        public LobbyFriendsSubMenuModel(AppFriendItemsDataProvider appFriendItemsDataProvider, NonAppFriendItemsDataProvider nonAppFriendItemsDataProvider, TableModel appFriendsTableModel, TableModel nonAppFriendsTableModel, FacebookFriendList facebookFriendList, bool showAppFriends)
        {
            this.AppFriendItemsDataProvider = appFriendItemsDataProvider;
            this.NonAppFriendItemsDataProvider = nonAppFriendItemsDataProvider;
            this.AppFriendsTableModel = appFriendsTableModel;
            this.NonAppFriendsTableModel = nonAppFriendsTableModel;
            this.FacebookFriendList = facebookFriendList;
            this.ShowAppFriends = showAppFriends;
        }
    }
}
