/*
 * Feeds a virtualized table with the player's Facebook friends who are not app users. The list is
 * filtered by a case-insensitive name substring and leaves out friends already marked as used.
 * _friendList holds the full set, and UpdateFilteredFriendList rebuilds _filteredFriendList from
 * it whenever the source list, the filter or the used IDs change. Each public mutator then resets
 * TotalProvidableItemsQuantity and clears the cache, so the base class reloads pages through
 * LoadElements. RemoveElements and RemoveAllFilteredFriends add IDs to _usedFriendIDsList, and
 * nothing in this class clears it, so removed friends stay hidden even after
 * UpdateTotalItemQuantity loads a new list.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.UI.Components.Table;
using SyroLio.UI.Commands;
using PokerKO.UI.Lobby.Commands;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook.Domain;
using Firebase.Analytics;
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.NonAppFriendItem
{
    public sealed class NonAppFriendItemsDataProvider: VirtualDataProvider
    {
        /// <summary>
        /// Kept in upper case so it can be compared with upper-cased names; the empty default
        /// matches every name, because Contains("") is true.
        /// </summary>
        string _filterSubString;
        /// <summary>
        /// IDs of friends already removed from the table; they are excluded on every refilter,
        /// including after a new friend list arrives.
        /// </summary>
        List<string> _usedFriendIDsList = new List<string>();
        List<FacebookUser> _friendList = new List<FacebookUser>();
        List<FacebookUser> _filteredFriendList = new List<FacebookUser>();

        public NonAppFriendItemsDataProvider(int totalItemQuantity,  int loadableCompositeCellQuantity, int compositeCellCacheSize, int itemsPerCompositeCell, Type tableCellModelType) : base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell, tableCellModelType) 
        {
            _filterSubString = string.Empty;
        }

        public void UpdateTotalItemQuantity(FacebookFriendList facebookFriendList)
        {
            _friendList.Clear();
            _friendList.AddRange(facebookFriendList.NonAppFriendList);
            UpdateFilteredFriendList();
            TotalProvidableItemsQuantity = _filteredFriendList.Count;
            ClearCache();
        }

        public void SetFilterSubString(string filterSubString)
        {
            // filterSubString must not be null, since ToUpper is called on it directly.
            _filterSubString = filterSubString.ToUpper();
            UpdateFilteredFriendList();
            TotalProvidableItemsQuantity = _filteredFriendList.Count;
            ClearCache();
        }

        public List<NonAppFriendItemCellModel> GetAllToggledNonAppFriends(List<string> toggledIdsList, bool selectAllButtonSelectionState)
        {
            // Walks every index the base reports and overwrites each cached model's IsSelected
            // flag before collecting the result.
            for (int i = 0; i < TotalItemsQuantity; i++)
            {
                NonAppFriendItemCellModel cell = GetCellModel(i) as NonAppFriendItemCellModel;
                // A toggled ID inverts the select-all state: with select-all on, a toggled friend
                // ends up unselected; with it off, only toggled friends are selected.
                bool selectionState = toggledIdsList.Contains(cell.FacebookUser.FacebookID) ? !selectAllButtonSelectionState : selectAllButtonSelectionState;
                cell.IsSelected = selectionState;
            }

            // The result comes from the loaded cell containers, filtered to the models just marked
            // selected.
            return _cellModelContainers.Select(c => (NonAppFriendItemCellModel)c.Model).Where(m => m.IsSelected).ToList();
        }

        public List<FacebookUser> GetAllFilteredFriends()
        {
            return new List<FacebookUser>(_filteredFriendList);
        }

        public void RemoveAllFilteredFriends()
        {
            foreach (var filteredFriend in _filteredFriendList) {
                _usedFriendIDsList.Add(filteredFriend.FacebookID);
            }

            UpdateFilteredFriendList();
            // Every friend that matched the filter is now used, so the rebuilt filtered list is
            // empty and the count is 0.
            TotalProvidableItemsQuantity = 0;
            ClearCache();
        }

        protected override void LoadElements(int startIndex)
        {
            Dictionary<int, object[]> elements = new Dictionary<int, object[]>();
            // The bound is inclusive and is capped by the remaining items; e.g. PageSize 10, 25
            // items, startIndex 20 gives min(10, 4) = 4, so indexes 20..24 load.
            for (int i = 0, endIndex = Math.Min(PageSize, TotalItemsQuantity - startIndex - 1); i <= endIndex; i++)
            {
                int index = startIndex + i;
                elements.Add(index, new object[] { _filteredFriendList[index] });
            }
            // The filtered count is reported as the total, so the table shrinks or grows with the
            // filter.
            OnLoadCompleted(_filteredFriendList.Count, elements);
        }

        protected override void RemoveElements(int[] removalIndexArray)
        {
            foreach(int uselessRemoveableElementIndex in removalIndexArray)
            {
                var index = uselessRemoveableElementIndex;
                // First throws if no loaded container has this index, so only currently loaded
                // indexes may be passed.
                var cellcontainer =  _cellModelContainers.First(c => c.Index == index);
                var removeableCell = cellcontainer.Model as NonAppFriendItemCellModel; 
                var friendID = removeableCell.FacebookUser.FacebookID;

                _usedFriendIDsList.Add(friendID);
            }

            // The list is refiltered before the base is notified, so any reload after removal
            // already excludes these friends.
            UpdateFilteredFriendList();
            OnElementsRemoved(removalIndexArray);
        }

        void UpdateFilteredFriendList()
        {
            // Both sides are upper-cased, which makes the name match case-insensitive; the used-ID
            // check is a linear scan of the list for each friend.
            _filteredFriendList = _friendList.Where(f => !_usedFriendIDsList.Contains(f.FacebookID)).Where(f => f.UserName.ToUpper().Contains(_filterSubString)).ToList();
        }
    }
}
