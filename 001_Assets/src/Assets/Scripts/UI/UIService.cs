using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PokerKO.Domain;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components;
using PokerKO.Net;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.AvatarItem;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Lobby.Components.TournamentRingInfo;
using PokerKO.UI.Lobby.Components.TournamentStatsInfo;
using PokerKO.UI.Lobby.Components.TournamentTopPlayerItem;
using PokerKO.UI.Tournament.Components.KnockoutOpponentItem;
using UnityEngine;

namespace PokerKO.UI
{
	// Texts the screens show (numbers, colours, rewards) and the data providers of their tables.
	public static partial class UIService
	{
		private const string kColoredStringFormat = "<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>";
		private const string kTextWithCaptionFormat = "{0} {1}";
		private const string kChipRewardFormat = "+ $ {0}";
		private const string kExperienceRewardFormat = "+ {0} XP";
		private const string kRewardFormat = "+ {0}";

		private static readonly string[] kThousandsSuffixes = { string.Empty, "K", "M", "B" };

		#region Texts

		// 1234567 -> "1,234,567"
		public static string FormatNumberWithThousandSeperator(double value)
		{
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}

		// 1234567 -> "1M", 15300 -> "15K"
		public static string FormatNumberByThousands(double value)
		{
			return FormatShortNumber(value, "0");
		}

		// 1234567 -> "1.2M", 15300 -> "15.3K"
		public static string FormatNumberByThousandsWithDecimalPlace(double value)
		{
			return FormatShortNumber(value, "0.#");
		}

		public static string FormColoredString(string text, Color32 color)
		{
			return string.Format(kColoredStringFormat, color.r, color.g, color.b, color.a, text);
		}

		public static string FormColoredString(char character, Color32 color)
		{
			return FormColoredString(character.ToString(), color);
		}

		// the caption in its colour, then the text
		public static string FormTextWithCaption(string caption, string text, Color32 captionColor)
		{
			return string.Format(kTextWithCaptionFormat, FormColoredString(caption, captionColor), text);
		}

		public static string FormChipRewardText(int chips)
		{
			return string.Format(kChipRewardFormat, FormatNumberWithThousandSeperator(chips));
		}

		public static string FormJokerRewardText(int jokers)
		{
			var strings = AppConfig.TextsConfig.Config.GameResultStrings;
			return string.Format(kRewardFormat, string.Format(jokers == 1 ? strings.SingleJokerFormat : strings.MultipleJokerFormat, jokers));
		}

		public static string FormExperienceRewardText(int experience)
		{
			return string.Format(kExperienceRewardFormat, FormatNumberWithThousandSeperator(experience));
		}

		// the rewards that are not zero, one per line or on one line
		public static string FormRewardText(int chips, int jokers, int experience, bool onSeparateLines)
		{
			var rewards = new List<string>();
			if (chips > 0)
			{
				rewards.Add(FormChipRewardText(chips));
			}
			if (jokers > 0)
			{
				rewards.Add(FormJokerRewardText(jokers));
			}
			if (experience > 0)
			{
				rewards.Add(FormExperienceRewardText(experience));
			}
			return string.Join(onSeparateLines ? "\n" : "  ", rewards.ToArray());
		}

		public static Uri CreateUri(string uri)
		{
			return new Uri(uri);
		}

		#endregion

		#region Models

		public static DailyBonusWindowModel CreateDailyBonusWindowModel(int friendsCount)
		{
			return new DailyBonusWindowModel(AppModel.Instance.GameSettings, friendsCount);
		}

		public static AppFriendItemsDataProvider CreateAppFriendItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			var friendList = AppModel.Instance.FacebookFriendList;
			return new AppFriendItemsDataProvider(friendList.AppFriendList.Count, loadableCompositeCellQuantity,
				compositeCellCacheSize, itemsPerCompositeCell, friendList);
		}

		public static NonAppFriendItemsDataProvider CreateNonAppFriendItemsDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			return new NonAppFriendItemsDataProvider(AppModel.Instance.FacebookFriendList.NonAppFriendList.Count,
				loadableCompositeCellQuantity, compositeCellCacheSize, itemsPerCompositeCell, typeof(NonAppFriendItemCellModel));
		}

		public static ChallengeableFriendItemDataProvider CreateChallengeableFriendItemDataProvider(int loadableCompositeCellQuantity,
			int compositeCellCacheSize, int itemsPerCompositeCell)
		{
			var friendList = AppModel.Instance.FacebookFriendList;
			return new ChallengeableFriendItemDataProvider(friendList.AppFriendList.Count, loadableCompositeCellQuantity,
				compositeCellCacheSize, itemsPerCompositeCell, typeof(ChallengeableFriendItemCellModel), friendList.AppFriendList);
		}

		// the avatars a player can choose: the pictures, and the Facebook picture (Url)
		public static VirtualDataProvider CreateAvatarSelectionDataProvider()
		{
			return CreateLocalDataProvider(typeof(AvatarItemCellModel),
				Enum.GetValues(typeof(AvatarType)).Cast<AvatarType>().Distinct()
					.Where(type => type != AvatarType.None && type != AvatarType.Local)
					.Select(type => (TableCellModel)new AvatarItemCellModel(type)));
		}

		// the leaderboard of a tournament, best first
		public static VirtualLocalDataProvider CreateTournamentTopPlayerItemDataProvider(GetLeaderboardResponseMessage leaderboard, GameType tournamentType)
		{
			var cells = new List<TableCellModel>();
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
			var models = cellModels.ToList();
			var size = Math.Max(1, models.Count);
			return new VirtualLocalDataProvider(models.Count, size, size, 1, cellModelType, models);
		}

		#endregion

		private static string FormatShortNumber(double value, string format)
		{
			var index = 0;
			while (Math.Abs(value) >= 1000 && index < kThousandsSuffixes.Length - 1)
			{
				value /= 1000;
				index++;
			}
			var scale = format == "0" ? 1 : 10;
			value = Math.Truncate(value * scale) / scale;
			return value.ToString(format, CultureInfo.InvariantCulture) + kThousandsSuffixes[index];
		}
	}
}
