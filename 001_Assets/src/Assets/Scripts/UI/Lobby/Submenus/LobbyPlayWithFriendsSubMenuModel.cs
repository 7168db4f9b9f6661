/*
 * Holds the state shared by the play-with-friends menu and its table: the friend data provider,
 * the table model and the friend list, all fixed at construction, plus the selection state that
 * changes as the player selects friends.
 */
using System.Collections.Generic;
using PokerKO.Domain;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using SyroLio.Core;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyPlayWithFriendsSubMenuModel : Observable
    {
        public readonly ChallengeableFriendItemDataProvider ChallengeableFriendItemDataProvider;
        public readonly TableModel ChallengeableFriendTableModel;
        public readonly FacebookFriendList FacebookFriendList;
        public bool SelectAllButtonSelectionState = false;
        /// <summary>
        /// Ids whose selection differs from SelectAllButtonSelectionState; a friend counts as
        /// selected when exactly one of the two says so.
        /// </summary>
        public List<string> ToggledIdsList = new List<string>();

        public LobbyPlayWithFriendsSubMenuModel(ChallengeableFriendItemDataProvider challengeableFriendItemDataProvider, TableModel challengeableFriendTableModel, FacebookFriendList facebookFriendList)
        {
            ChallengeableFriendItemDataProvider = challengeableFriendItemDataProvider;
            ChallengeableFriendTableModel = challengeableFriendTableModel;
            FacebookFriendList = facebookFriendList;
        }

    }
}
