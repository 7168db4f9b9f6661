/*
 * Builds the window model and the data providers of the screens' tables, reading counts and
 * settings from AppModel.Instance and AppConfig at the moment of the call. The friend and inbox
 * providers get only an item count plus the paging sizes chosen by the caller. The other tables
 * make every cell model here and pass them through CreateLocalDataProvider, which wraps them in a
 * VirtualLocalDataProvider that holds all of them in one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.UI.Components.HandRankInfo;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.AvatarItem;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Components.InboxChallenge;
using PokerKO.UI.Lobby.Components.InboxGiftItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Lobby.Components.TournamentRingInfo;
using PokerKO.UI.Lobby.Components.TournamentStatsInfo;
using PokerKO.UI.Lobby.Components.TournamentTopPlayerItem;
using PokerKO.UI.Tournament.Components.KnockoutOpponentItem;

namespace PokerKO.UI
{
	// The models of the screens' windows and the data providers of their tables.
	public static partial class UIService
	{
		#region Models

		public static DailyBonusWindowModel CreateDailyBonusWindowModel(int friendsCount)
		{
			return new DailyBonusWindowModel(AppModel.Instance.GameSettings, friendsCount);
		}

		public static AppFriendItemsDataProvider CreateAppFriendItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			// The count is read from the app friend list now, and the provider also gets the whole
			// friend list object rather than a cell model type.
			var friendList = AppModel.Instance.FacebookFriendList;
			return new AppFriendItemsDataProvider(friendList.AppFriendList.Count, loadableCompositeCellQuantity,
				compositeCellCacheSize, itemsPerCompositeCell, friendList);
		}

		public static NonAppFriendItemsDataProvider CreateNonAppFriendItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			// Only the count of non-app friends and the cell model type are passed here, not the
			// list itself.
			return new NonAppFriendItemsDataProvider(AppModel.Instance.FacebookFriendList.NonAppFriendList.Count,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell, typeof(NonAppFriendItemCellModel));
		}

		public static ChallengeableFriendItemDataProvider CreateChallengeableFriendItemDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			var friendList = AppModel.Instance.FacebookFriendList;
			// Count and items both come from AppFriendList, so this table lists the same friends
			// as the app friend table.
			return new ChallengeableFriendItemDataProvider(friendList.AppFriendList.Count, loadableCompositeCellQuantity,
				compositeCellCacheSize, itemsPerCompositeCell, typeof(ChallengeableFriendItemCellModel), friendList.AppFriendList);
		}

		// the inbox tables: as many items as the inbox counter holds, loaded from the server page by page
		public static InboxChallengeItemsDataProvider CreateInboxChallengeItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			return new InboxChallengeItemsDataProvider(AppModel.Instance.InboxCounter.InboxChallengeItemsCount,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell);
		}

		public static InboxItemsDataProvider CreateInboxGiftItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			return new InboxItemsDataProvider(AppModel.Instance.InboxCounter.InboxGiftItemsCount,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell);
		}

		// every hand rank, the best first, with the experience a won hand of it brings
		public static VirtualDataProvider CreateHandRankInfoDataProvider()
		{
			// Maps each hand rank to the experience a won hand of it brings; a rank may be missing
			// from it.
			var experiencePerHand = AppConfig.ExperienceConfig.Config.ExperiencePerHand;
			// The order relies on the enum's numbers: the rank with the highest underlying value
			// comes first.
			return CreateLocalDataProvider(typeof(HandRankInfoCellModel),
				Enum.GetValues(typeof(HandRankType)).Cast<HandRankType>().OrderByDescending(type => type)
					.Select(type =>
					{
						int experience;
						// A rank with no entry keeps experience 0, because TryGetValue sets the
						// out value to its default.
						experiencePerHand.TryGetValue(type, out experience);
						return (TableCellModel)new HandRankInfoCellModel(type, experience);
					}));
		}

		// the avatars a player can choose: the pictures, and the Facebook picture (Url)
		public static VirtualDataProvider CreateAvatarSelectionDataProvider()
		{
			// Enum.GetValues lists an aliased value once per name, so Distinct keeps one cell per
			// underlying value; None and Local never get a cell.
			return CreateLocalDataProvider(typeof(AvatarItemCellModel),
				Enum.GetValues(typeof(AvatarType)).Cast<AvatarType>().Distinct()
					.Where(type => type != AvatarType.None && type != AvatarType.Local)
					.Select(type => (TableCellModel)new AvatarItemCellModel(type)));
		}

		// the leaderboard of a tournament, best first
		public static VirtualLocalDataProvider CreateTournamentTopPlayerItemDataProvider(GetLeaderboardResponseMessage leaderboard, GameType tournamentType)
		{
			var cells = new List<TableCellModel>();
			// One cell per player, with i as the zero-based place; the Wins array may be shorter,
			// and a player without a wins entry shows 0.
			for (var i = 0; i < leaderboard.Players.Length; i++)
			{
				var topUser = new TournamentTopUser { Wins = i < leaderboard.Wins.Length ? leaderboard.Wins[i] : 0 };
				topUser.UpdateProfile(leaderboard.Players[i]);
				cells.Add(new TournamentTopPlayerItemCellModel(i, tournamentType, topUser));
			}
			return CreateLocalDataProvider(typeof(TournamentTopPlayerItemCellModel), cells);
		}

		public static VirtualDataProvider CreateKnockoutOpponentItemsDataProvider(List<TournamentKnockoutUser> knockoutUsers)
		{
			return CreateLocalDataProvider(typeof(KnockoutOpponentItemCellModel),
				knockoutUsers.Select((user, index) => (TableCellModel)new KnockoutOpponentItemCellModel(user, index)));
		}

		// one cell per ring level: the levels won, the one in progress (active), the locked ones
		public static VirtualDataProvider CreateTournamentRingInfoDataProvider(TournamentRing ring)
		{
			var cells = new List<TableCellModel>();
			// Levels run from 1 to RingLevelsQuantity, and ring.Level counts the levels already
			// won. Example with 5 levels and ring.Level 2: level 3 is active with ring.Progress,
			// levels 1 and 2 are neither active nor locked and have progress 0, and levels 4 and 5
			// are locked. When ring.Level reaches the quantity, no level is active.
			for (var level = 1; level <= AppConfig.TournamentConfig.RingLevelsQuantity; level++)
			{
				var isActive = level == ring.Level + 1;
				cells.Add(new TournamentRingInfoCellModel(level, isActive ? ring.Progress : 0, isActive, level > ring.Level + 1, ring.Type));
			}
			return CreateLocalDataProvider(typeof(TournamentRingInfoCellModel), cells);
		}

		public static VirtualDataProvider CreateTournamentStatsDataProvider()
		{
			return CreateLocalDataProvider(typeof(TournamentStatsCellModel),
				AppModel.Instance.PlayerProfile.TournamentStats.Select(ring => (TableCellModel)new TournamentStatsCellModel(ring)));
		}

		// a provider of cell models made here, all loaded at once
		private static VirtualLocalDataProvider CreateLocalDataProvider(Type cellModelType, IEnumerable<TableCellModel> cellModels)
		{
			// ToList enumerates the lazy query once, so each cell model is created only one time.
			var models = cellModels.ToList();
			// Kept at least 1 so an empty table still gets a nonzero page and cache size.
			var size = Math.Max(1, models.Count);
			// Arguments are count, loadable cells, cache size, items per cell, as in the calls
			// above. With 7 models this gives 7, 7, 7, 1: one item per composite cell, with every
			// cell loaded and cached at once.
			return new VirtualLocalDataProvider(models.Count, size, size, 1, cellModelType, models);
		}

		#endregion
	}
}
