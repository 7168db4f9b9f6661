/*
 * Supplies cell models for a virtualized list of challengeable friends. Indices below
 * TotalProvidableItemsQuantity are app friends, paged in from the server by
 * LoadChallengeableUsersCommand through the base class. Indices from there up map onto non-app
 * friends, which are held locally and filtered by a name substring. Removed items have their IDs
 * recorded so later loads leave them out: app-friend IDs are sent to the server command, and
 * non-app IDs are dropped locally. Changing the friend list or the filter resets the app-friend
 * count and clears the cache, so cached models do not sit at shifted indices.
 */
using SyroLio.Net.Facebook.Domain;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.UI.Lobby.Components.ChallengeableFriendItem {
	public sealed class ChallengeableFriendItemDataProvider : VirtualDataProvider {
		string _filterSubString;
		/// <summary>
		/// IDs of removed app friends, sent as an exclusion array with every server page request.
		/// </summary>
		List<string> _usedAppFriendIDsList = new List<string> ();
		/// <summary>
		/// IDs of removed non-app friends, which UpdateFilteredNonAppFriendList drops from the
		/// local list.
		/// </summary>
		List<string> _usedNonAppFriendIDsList = new List<string> ();
		List<FacebookUser> _nonAppFriendList = new List<FacebookUser> ();
		List<ChallengeableUser> _filteredNonAppFriendList = new List<ChallengeableUser> ();

		public ChallengeableFriendItemDataProvider (int totalItemQuantity, int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell, Type tableCellModelType, List<FacebookUser> friendList)
			: base(totalItemQuantity, loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell, tableCellModelType) {
			_filterSubString = string.Empty;
		}
        public override int TotalItemsQuantity {
			get {
				// With 30 app friends and 12 filtered non-app friends the total is 42, and indices
				// 30 to 41 are non-app friends.
				return TotalProvidableItemsQuantity + _filteredNonAppFriendList.Count; 
			}
		}
        
        public void UpdateTotalItemQuantity (FacebookFriendList facebookFriendList) {
			_nonAppFriendList.Clear ();
			_nonAppFriendList.AddRange (facebookFriendList.NonAppFriendList);

			// The app-friend count comes from AppModel, not from the argument, whose non-app list
			// is copied above.
			TotalProvidableItemsQuantity = AppModel.Instance.FacebookFriendList.AppFriendList.Count;
			UpdateFilteredNonAppFriendList ();
			ClearCache ();
		}

		public override TableCellModel GetCellModel (int index) {
			// The boundary index decides the source: below it the base class pages from the
			// server, and at or above it the model is built from the local filtered list.
			TableCellModel model = index < TotalProvidableItemsQuantity ? base.GetCellModel (index) : LoadNonAppFriendModel (index);

			return model;
		}

		public void SetFilterSubString (string filterSubString) {
			_filterSubString = filterSubString;
			UpdateFilteredNonAppFriendList ();
			TotalProvidableItemsQuantity = AppModel.Instance.FacebookFriendList.AppFriendList.Count;
			ClearCache ();
		}

		public List<ChallengeableFriendItemCellModel> GetToggledModels (List<string> toggledIdsList, bool selectAllButtonSelectionState) {
			// Every index is visited, so unloaded cells may start loads. IDs in toggledIdsList are
			// exceptions to the select-all state: with select-all on, a listed ID ends up
			// deselected.
			for (int i = 0; i < TotalItemsQuantity; i++) {
				ChallengeableFriendItemCellModel model = GetCellModel (i) as ChallengeableFriendItemCellModel;					
				bool toggleState = toggledIdsList.Contains (model.User.Id) ? !selectAllButtonSelectionState : selectAllButtonSelectionState;

				model.IsSelected = toggleState;
            }

			// The result holds only the selected models that are currently in containers.
			return _cellModelContainers.Select (c => (ChallengeableFriendItemCellModel)c.Model).Where (m => m.IsSelected).ToList ();
        }

		protected override void LoadElements (int startIndex) {
			SyroLio.Core.MonoCommand.Execute<LoadChallengeableUsersCommand>(startIndex, PageSize, _filterSubString, _usedAppFriendIDsList.ToArray ())
				.AsyncToken.AddResponder (new SyroLio.Core.Responder<SyroLio.Core.StateCommand> (OnLoadCommandFinished));
		}

        protected override void RemoveElements (int[] removalIndexArray) {
			List<int> appFriendRemovalIndexList = new List<int> ();
			List<int> nonAppFriendRemovalIndexList = new List<int> ();

			foreach (int index in removalIndexArray) {
				CellModelContainer container = _cellModelContainers.FirstOrDefault (c => c.Index == index);

				if (container != null) {
					string userID = ((ChallengeableFriendItemCellModel)container.Model).User.Id;

					// Each index is classified against the app/non-app boundary before any removal
					// shifts it.
					if (index >= TotalProvidableItemsQuantity) {
						nonAppFriendRemovalIndexList.Add (index);
						_usedNonAppFriendIDsList.Add (userID);
					} else {
						appFriendRemovalIndexList.Add (index);
						_usedAppFriendIDsList.Add (userID);
					}
				}
			}

			// The filtered list is rebuilt first, so the newly used non-app IDs are gone before
			// container indexes are adjusted.
			UpdateFilteredNonAppFriendList ();
			AdjustNonAppfriendContainers (nonAppFriendRemovalIndexList.ToArray ());
			OnElementsRemoved (appFriendRemovalIndexList.ToArray ());
        }

        void LoadNonAppFriends (int startIndex) {
			if (!IsReceveingNewData) {
				return;
			}

			Dictionary<int, object[]> itemDictionary = new Dictionary<int, object[]> ();
			// Example: total 42, startIndex 30, PageSize 20 gives Min(20, 11) = 11, and the
			// inclusive loop fills indices 30 to 41.
			int endIndex = Math.Min (PageSize, (TotalItemsQuantity - startIndex - 1));

			for (int i = 0; i <= endIndex; i++) {
				int currentIndex = startIndex + i;
				itemDictionary.Add (currentIndex, new object[] { _filteredNonAppFriendList [currentIndex - TotalProvidableItemsQuantity] });
			}

			// Only indices that already have a container receive data; the others are skipped.
			foreach (var item in itemDictionary) {
				if (_cellModelContainers.Any (ci => ci.Index == item.Key)) {
					int containerIndex = _cellModelContainers.FindIndex (ci => ci.Index == item.Key);

					_cellModelContainers [containerIndex].Model.LoadModelData (item.Value);
					_cellModelContainers [containerIndex].Model.SetChanged ();
				}
			}
        }
        
		void OnLoadCommandFinished (SyroLio.Core.StateCommand command) {
			LoadChallengeableUsersCommand loadCommand = command as LoadChallengeableUsersCommand;
            Dictionary<int, object[]> itemDictionary = new Dictionary<int, object[]>();
            
			foreach (var item in loadCommand.Result.ItemDictionary) {
				itemDictionary.Add(item.Key, new object[] { item.Value });
			}

			OnLoadCompleted(loadCommand.Result.TotalItemsQuantity, itemDictionary);
		}

        TableCellModel LoadNonAppFriendModel (int index) {
			if (!IsReceveingNewData) {
				// While no new data is being received, a blank model of the configured type is
				// returned and nothing is cached.
				return (TableCellModel)Activator.CreateInstance (_tableCellModelType);
			}

			if (_cellModelContainers.Any (ci => ci.Index == index)) {
				return _cellModelContainers.First (ci => ci.Index == index).Model;
			}

			int startIndex;

			// Containers are created only within the non-app range, and startIndex receives the
			// first index to fill.
			CreateContainersRangeForIndex (index, TotalProvidableItemsQuantity, TotalItemsQuantity - 1, out startIndex);
			LoadNonAppFriends (startIndex);

			return _cellModelContainers.First (ci => ci.Index == index).Model;
        }

		void UpdateFilteredNonAppFriendList () {
			// Matching ignores case by upper-casing both sides, and an empty filter matches every
			// name.
			_filteredNonAppFriendList = _nonAppFriendList.Where (f => !_usedNonAppFriendIDsList.Contains (f.FacebookID))
				.Where (f => f.UserName.ToUpper ().Contains (_filterSubString.ToUpper ()))
				.Select (f => GameFactory.CreateChallengeableUser (f))
				.ToList ();
		}

		void AdjustNonAppfriendContainers (int[] removalIndexes) {
			List<CellModelContainer> containerList = _cellModelContainers.Where (c => removalIndexes.Any (i => i == c.Index)).ToList ();

			for (int i = 0; i < containerList.Count; i++) {
				_cellModelContainers.Remove (containerList [i]);
				// Indexes are shifted once for each removed container, using that container's old
				// index.
				AdjustContainerIndexes (containerList [i].Index);
			}
        }
	}
}
