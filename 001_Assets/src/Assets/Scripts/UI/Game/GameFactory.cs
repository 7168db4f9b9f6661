/*
 * Builds the domain and UI model objects used by the game and lobby screens through static
 * methods. Most methods create an object, then copy id, name, avatar, ring and stats fields from a
 * source user, person, message or profile. Overloads that take only a name give the new object a
 * fresh GUID id and a random ring type and level from MathUtil.random. The lobby submenu builders
 * get data providers from UIService, wrap each in a TableModel with its cell type, and pass both
 * to the submenu model together with state read from AppModel.Instance.
 */
using System;
using SyroLio.Net.Facebook.Domain;
using PokerKO.Domain;
using PokerKO.Net.Messages;
using PokerKO.TO;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using Hand = PokerKO.UI.Game.Components.Hand;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Components.InboxChallenge;
using PokerKO.UI.Lobby.Components.InboxGiftItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;

namespace PokerKO.UI.Game
{
	public static class GameFactory
	{
		public static TournamentRing CreateRing(GameType type)
		{
			return new TournamentRing(type);
		}

		public static CardModel CreateCardModel(Card card, bool isUserCard)
		{
			return new CardModel(card, isUserCard);
		}

		public static ActiveRow CreateActiveRow()
		{
			return new ActiveRow();
		}

		/// <summary>
		/// Describes a lost connection as a forfeit, with an empty HandRank for both the user's and
		/// the opponent's highest hand.
		/// </summary>
		public static GameOverMessage CreateConnectionLostGameOverMessage()
		{
			return new GameOverMessage
			{
				IsForfeit = true,
				UserHighestHand = new HandRankTO(new HandRank()),
				OpponentHighestHand = new HandRankTO(new HandRank())
			};
		}

		public static GameResultUserStats CreateGameResultUserStats(ExtendedUser profile, HandRank highestHand)
		{
			return new GameResultUserStats(profile, highestHand);
		}

		/// <summary>
		/// Defaults for new settings: sound on and vibration off.
		/// </summary>
		public static GameSettings CreateGameSettings()
		{
			GameSettings gameSettings = new GameSettings();
			gameSettings.SoundOn = true;
			gameSettings.VibrationOn = false;
			return gameSettings;
		}

		/// <summary>
		/// The opponent is copied into a new PlayerProfile. The boolean argument is true only when
		/// the game's first-turn player id equals the local player's id. For example, if
		/// FirstTurnPlayerId matches AppModel.Instance.PlayerProfile.Id, it is true, and otherwise
		/// false.
		/// </summary>
		public static MatchSettings CreateMatchSettings(GameCreatedMessage message)
		{
			PlayerProfile playerProfile = new PlayerProfile();
			playerProfile.UpdateProfile(message.Opponent);
			return new MatchSettings(playerProfile, message.Game.Type, message.Game.FirstTurnPlayerId == AppModel.Instance.PlayerProfile.Id, message.BuyIn, message.Game.ClosedRowsIndexArray, message.OpponentType);
		}

		/// <summary>
		/// The scores go into the constructor. Name, id, avatar and both ring fields are then
		/// copied from the user one by one.
		/// </summary>
		public static TournamentKnockoutUser CreateTournamentKnockoutUser(AdvancedUser user, int userScore, int opponentScore)
		{
			TournamentKnockoutUser tournamentKnockoutUser = new TournamentKnockoutUser(userScore, opponentScore);
			tournamentKnockoutUser.SetNewName(user.UserName);
			tournamentKnockoutUser.Id = user.Id;
			tournamentKnockoutUser.SetNewAvatar(user.Avatar);
			tournamentKnockoutUser.Ring.ActiveRingLevel = user.Ring.ActiveRingLevel;
			tournamentKnockoutUser.Ring.ActiveRingType = user.Ring.ActiveRingType;
			return tournamentKnockoutUser;
		}

		public static Person CreatePersonFromUser(PlayerProfile user)
		{
			// Arguments are positional, so their order must follow the Person constructor's
			// parameter order. Swapping two values of the same type, such as the win and loss
			// counts, would still compile.
			Person person = new Person(user.UserName, user.Avatar.Type, user.CurrentExperienceAmount, user.Jokers, user.Stats.Chips, user.Stats.Level, user.Ring.ActiveRingType, user.Ring.ActiveRingLevel, user.ExtendedStats.HighestWin, user.ExtendedStats.HighestHand, user.Stats.Victories, user.Stats.Losses, user.ExtendedStats.HandsWon, user.ExtendedStats.HandsLost, user.Stats.KOVictories, user.Stats.KOLosses, user.ExtendedStats.ConsecutiveWins, user.ExtendedStats.TotalChipsWon);
			person.Id = user.Id;
			return person;
		}

		/// <summary>
		/// Only the name is set; the id and avatar keep whatever the ExtendedUser constructor gives
		/// them.
		/// </summary>
		public static ExtendedUser CreateExtendedUser(string name)
		{
			ExtendedUser extendedUser = new ExtendedUser();
			extendedUser.SetNewName(name);
			return extendedUser;
		}

		public static ExtendedUser CreateExtendedUser(BasicUser basicUser)
		{
			ExtendedUser extendedUser = new ExtendedUser
			{
				Id = basicUser.Id
			};
			extendedUser.SetNewName(basicUser.UserName);
			extendedUser.SetNewAvatar(basicUser.Avatar);
			return extendedUser;
		}

		public static ChallengeableUser CreateChallengeableUser(AppFriendUser friendUser, bool isOnline)
		{
			ChallengeableUser challengeableUser = new ChallengeableUser();
			challengeableUser.IsOnline = isOnline;
			challengeableUser.SetNewName(friendUser.UserName);
			challengeableUser.SetNewAvatar(friendUser.Avatar);
			challengeableUser.IsNonAppFriend = false;
			return challengeableUser;
		}

		/// <summary>
		/// A Facebook user is always created offline and marked as a non-app friend. Its Facebook
		/// id becomes the id and its picture URL becomes the avatar.
		/// </summary>
		public static ChallengeableUser CreateChallengeableUser(FacebookUser facebookUser)
		{
			ChallengeableUser challengeableUser = new ChallengeableUser();
			challengeableUser.IsOnline = false;
			challengeableUser.SetNewName(facebookUser.UserName);
			challengeableUser.SetNewAvatar(facebookUser.FacebookPictureUrl);
			challengeableUser.Id = facebookUser.FacebookID;
			challengeableUser.IsNonAppFriend = true;
			return challengeableUser;
		}

		public static FacebookUser CreateFacebookUser(string name, string facebookID, string facebookPictureUrl)
		{
			return new FacebookUser(name, facebookID, facebookPictureUrl);
		}

		public static InboxUser CreateInboxUser(AdvancedUser user, bool isOnline = false)
		{
			// Each call makes a new GUID, so two inbox users built from the same AdvancedUser get
			// different ids. The source user's id is not used.
			InboxUser inboxUser = new InboxUser
			{
				Id = Guid.NewGuid().ToString()
			};
			inboxUser.SetNewName(user.UserName);
			inboxUser.IsOnline = isOnline;
			inboxUser.SetNewAvatar(user.Avatar);
			inboxUser.SetActiveRing(user.Ring.ActiveRingType, user.Ring.ActiveRingLevel);
			return inboxUser;
		}

		public static PlayerProfile CreatePlayerProfile(ExtendedUser user)
		{
			PlayerProfile playerProfile = new PlayerProfile();
			playerProfile.Id = user.Id;
			playerProfile.SetNewName(user.UserName);
			playerProfile.SetNewAvatar(user.Avatar);
			playerProfile.Stats.SetChipsAmount(user.Stats.Chips);
			playerProfile.Stats.Level = user.Stats.Level;
			playerProfile.Stats.Victories = user.Stats.Victories;
			playerProfile.Stats.Losses = user.Stats.Losses;
			playerProfile.Stats.KOVictories = user.Stats.KOVictories;
			playerProfile.Stats.KOLosses = user.Stats.KOLosses;
			return playerProfile;
		}

		public static InboxUser CreateInboxUser(string name, bool isOnline = false)
		{
			InboxUser inboxUser = new InboxUser
			{
				Id = Guid.NewGuid().ToString()
			};
			inboxUser.SetNewName(name);
			inboxUser.IsOnline = isOnline;
			// The ring type is a random int from MathUtil.random with bounds 0 and the number of
			// GameType values minus one, cast to GameType. The level comes from bounds 1 and
			// RingLevelsQuantity. No avatar is set here.
			inboxUser.SetActiveRing((GameType)MathUtil.random(0, Enum.GetValues(typeof(GameType)).Length - 1), MathUtil.random(1, AppConfig.TournamentConfig.RingLevelsQuantity));
			return inboxUser;
		}

		public static TournamentTopUser CreateTournamentTopUser(string name, int wins)
		{
			TournamentTopUser tournamentTopUser = new TournamentTopUser
			{
				Id = Guid.NewGuid().ToString()
			};
			tournamentTopUser.SetNewName(name);
			tournamentTopUser.Wins = wins;
			// The avatar is of Url type with an empty string value.
			tournamentTopUser.SetNewAvatar(AvatarType.Url, string.Empty);
			tournamentTopUser.SetActiveRing((GameType)MathUtil.random(0, Enum.GetValues(typeof(GameType)).Length - 1), MathUtil.random(1, AppConfig.TournamentConfig.RingLevelsQuantity));
			return tournamentTopUser;
		}

		public static TournamentTopUser CreateTournamentTopUser(Person person, int wins)
		{
			TournamentTopUser tournamentTopUser = new TournamentTopUser();
			tournamentTopUser.Wins = wins;
			// Wins is assigned before UpdateProfile, so if UpdateProfile writes Wins, its value
			// wins.
			tournamentTopUser.UpdateProfile(person);
			return tournamentTopUser;
		}

		public static TournamentTopUser CreateTournamentTopUser(AdvancedUser user, int wins)
		{
			TournamentTopUser tournamentTopUser = new TournamentTopUser
			{
				Id = user.Id
			};
			tournamentTopUser.SetNewName(user.UserName);
			tournamentTopUser.Wins = wins;
			tournamentTopUser.SetNewAvatar(user.Avatar);
			tournamentTopUser.SetActiveRing(user.Ring.ActiveRingType, user.Ring.ActiveRingLevel);
			return tournamentTopUser;
		}

		public static AppFriendUser CreateFriendUser(string name, AvatarInfo avatarType, bool canReceiveGift, bool canSendGift)
		{
			AppFriendUser appFriendUser = new AppFriendUser
			{
				Id = Guid.NewGuid().ToString()
			};
			appFriendUser.SetNewName(name);
			appFriendUser.CanReceiveGift = canReceiveGift;
			appFriendUser.CanSendGift = canSendGift;
			appFriendUser.SetNewAvatar(avatarType);
			// The ring is random in the same way as CreateInboxUser(string). The level comes from
			// MathUtil.random with bounds 5 and 55.
			appFriendUser.SetActiveRing((GameType)MathUtil.random(0, Enum.GetValues(typeof(GameType)).Length - 1), MathUtil.random(1, AppConfig.TournamentConfig.RingLevelsQuantity));
			appFriendUser.Stats.Level = MathUtil.random(5, 55);
			return appFriendUser;
		}

		public static AppFriendUser CreateFriendUser(Person person, bool canReceiveGift, bool canSendGift)
		{
			AppFriendUser appFriendUser = new AppFriendUser
			{
				CanReceiveGift = canReceiveGift,
				CanSendGift = canSendGift
			};
			appFriendUser.UpdateProfile(person);
			// Assigned after UpdateProfile, so Losses always ends up equal to person.Losses
			// whatever UpdateProfile did.
			appFriendUser.Stats.Losses = person.Losses;
			return appFriendUser;
		}

		public static AdvancedUser CreateAdvancedUser(string name, AvatarInfo avatarType)
		{
			// Builds the same random-ring, random-level AppFriendUser as CreateFriendUser(string,
			// …) without setting gift flags, and returns it typed as AdvancedUser.
			AppFriendUser appFriendUser = new AppFriendUser
			{
				Id = Guid.NewGuid().ToString()
			};
			appFriendUser.SetNewName(name);
			appFriendUser.SetNewAvatar(avatarType);
			appFriendUser.SetActiveRing((GameType)MathUtil.random(0, Enum.GetValues(typeof(GameType)).Length - 1), MathUtil.random(1, AppConfig.TournamentConfig.RingLevelsQuantity));
			appFriendUser.Stats.Level = MathUtil.random(5, 55);
			return appFriendUser;
		}

		public static RemainingCardsModel CreateRemainingCardsModel()
		{
			return new RemainingCardsModel();
		}

		public static ChallengeItem CreateChallengeItem(BasicUser user, int buyIn)
		{
			return new ChallengeItem(user, buyIn);
		}

		public static LobbyTournamentSubMenuModel CreateLobbyTournamentSubMenuModel(GameType tournamentType)
		{
			return new LobbyTournamentSubMenuModel(tournamentType, AppModel.Instance.PlayerProfile);
		}

		public static LobbyInboxSubMenuModel CreateLobbyInboxSubMenuModel()
		{
			InboxChallengeItemsDataProvider challengesDataProvider = UIService.CreateInboxChallengeItemsDataProvider(10, 50, 1);
			InboxItemsDataProvider giftsDataProvider = UIService.CreateInboxGiftItemsDataProvider(10, 50, 1);
			// Each TableModel wraps the very data provider instance that is also passed to the
			// submenu model, so both work on one source.
			TableModel challengesTableModel = new TableModel(challengesDataProvider, 1, typeof(InboxChallengeItemCompositeCell));
			TableModel giftsTableModel = new TableModel(giftsDataProvider, 1, typeof(InboxItemCompositeCell));
			return new LobbyInboxSubMenuModel(challengesDataProvider, giftsDataProvider, challengesTableModel, giftsTableModel, AppModel.Instance.InboxCounter);
		}

		public static LobbyFriendsSubMenuModel CreateLobbyFriendsSubMenuModel(bool showAppFriends)
		{
			AppFriendItemsDataProvider appFriendsDataProvider = UIService.CreateAppFriendItemsDataProvider(10, 5000, 1);
			NonAppFriendItemsDataProvider nonAppFriendsDataProvider = UIService.CreateNonAppFriendItemsDataProvider(8, 5000, 2);
			TableModel appFriendsTable = new TableModel(appFriendsDataProvider, 1, typeof(AppFriendItemCompositeCell));
			TableModel nonAppFriendsTable = new TableModel(nonAppFriendsDataProvider, 2, typeof(NonAppFriendItemCompositeCell));
			// The showAppFriends flag goes to the model unchanged, together with the shared
			// Facebook friend list from AppModel.
			return new LobbyFriendsSubMenuModel(appFriendsDataProvider, nonAppFriendsDataProvider, appFriendsTable, nonAppFriendsTable, AppModel.Instance.FacebookFriendList, showAppFriends);
		}

		public static LobbyPlayWithFriendsSubMenuModel CreateLobbyPlayWithFriendsSubMenuModel()
		{
			ChallengeableFriendItemDataProvider dataProvider = UIService.CreateChallengeableFriendItemDataProvider(8, 5000, 2);
			TableModel table = new TableModel(dataProvider, 3, typeof(ChallengeableFriendItemCompositeCell));
			return new LobbyPlayWithFriendsSubMenuModel(dataProvider, table, AppModel.Instance.FacebookFriendList);
		}

		/// <summary>
		/// This overload differs from the one below only in passing matchSettings through; both use
		/// the current player profile and the incoming challenges.
		/// </summary>
		public static LobbyPlayNowSubMenuModel CreateLobbyPlayNowSubMenuModel(MatchSettings matchSettings, bool isTitleVisible = true)
		{
			return new LobbyPlayNowSubMenuModel(AppModel.Instance.PlayerProfile, matchSettings, AppModel.Instance.IncomingChallenges, isTitleVisible);
		}

		public static LobbyPlayNowSubMenuModel CreateLobbyPlayNowSubMenuModel(bool isTitleVisible = true)
		{
			return new LobbyPlayNowSubMenuModel(AppModel.Instance.PlayerProfile, AppModel.Instance.IncomingChallenges, isTitleVisible);
		}

		public static CardPlayerModel CreateCardPlayerModel(ActiveRow activeRow, ExtendedUser playerProfile, MatchSettings matchSettings, bool isUserModel)
		{
			// Makes exactly MaxHands hands, all with the same isUserModel flag. For example, a
			// MaxHands of 5 gives five Hand objects, all marked as user hands or all as opponent
			// hands.
			Hand[] hands = new Hand[AppConfig.GameConfig.MaxHands];
			for (int i = 0; i < AppConfig.GameConfig.MaxHands; i++)
			{
				hands[i] = CreateHand(isUserModel);
			}
			return new CardPlayerModel(hands, activeRow, playerProfile, matchSettings);
		}

		public static Hand CreateHand(bool isUserHand)
		{
			return new Hand(isUserHand);
		}
	}
}
