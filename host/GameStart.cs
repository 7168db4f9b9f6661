using System;
using System.Collections.Generic;
using PokerKO.Configs;
using PokerKO.Net.Messages.Chat;
using PokerKO.Server;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using PokerKO.UI.LoadingScreen;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.AppFriendItem;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Tournament;
using PokerKO.UI.Tournament.Components.TournamentTree;
using PokerKO.UI.Tutorial;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PokerKO.Host
{
    // What the Unity player did with the game's build: the scenes, the server the game talks to, the first scene.
    // The host and the tests start the game through here.
    public static class GameStart
    {
        public const string kFirstScene = "LoadingScreen";

        // The setting that gives each player the server creates this permission level (the debug panel above 0).
        public const string kPermissionLevelVariable = "POKERKO_PERMISSION_LEVEL";

        // Registers the scenes and the server stand-in under the app's server URL setting, and loads the first scene.
        public static PokerServer Start(PokerServer server = null)
        {
            Player.RegisterScene(kFirstScene, typeof(AppController), typeof(LoadingSceneController), typeof(TutorialManager));
            Player.RegisterScene("Lobby", typeof(LobbySceneController));
            Player.RegisterScene("Game", typeof(GameSceneController));
            Player.RegisterScene("Tournament", typeof(TournamentSceneController), typeof(Canvas));
            RegisterPrefabValues();

            server = server ?? new PokerServer(AppModel.CurrentServerVersion);
            int permissionLevel;
            if (int.TryParse(Environment.GetEnvironmentVariable(kPermissionLevelVariable), out permissionLevel))
            {
                server.NewPlayerPermissionLevel = permissionLevel;
            }
            server.Register(ServerUrl());
            FriendCommands.Add(server);
            MatchCommands.Add(server);
            RejoinCommands.Add(server);
            SceneManager.LoadScene(kFirstScene);
            return server;
        }

        // What Unity's editor set in the scenes and prefabs that the code doesn't give.
        private static void RegisterPrefabValues()
        {
            // A table row of friends holds as many cells as its table has columns (UIService: 2 who don't play, 3 to challenge).
            Player.RegisterPrefabValue(typeof(NonAppFriendItemCompositeCell), "CellArr", new TableCell[2]);
            Player.RegisterPrefabValue(typeof(ChallengeableFriendItemCompositeCell), "CellArr", new TableCell[3]);

            // The tournament trees: each half's rounds, of 2 and 1 matches for 8 players, of 4, 2 and 1 for 16 (then the final).
            RegisterTournamentTree(typeof(TournamentTreeController8), 2, 1);
            RegisterTournamentTree(typeof(TournamentTreeController16), 4, 2, 1);

            // The table's betting buttons bet 1 to 5 buy-ins (the bet modifiers the server offers); its chat panel offers each phrase and smiley.
            for (int i = 0; i < Match.kBetModifiers.Length; i++)
            {
                Player.RegisterPrefabValue(typeof(BettingController), "_buyInButtons[" + i + "]._buyInModifier", Match.kBetModifiers[i]);
            }
            // The betting panel shows only in a betting turn.
            Player.RegisterPrefabInactive(typeof(GameSceneController), "View.BettingController");
            RegisterOneOfEach<ChatPhraseType>(typeof(ChatPanelController), "_chatPhraseControllers", typeof(ChatPhraseController), "_chatPhraseType");
            RegisterOneOfEach<SmileyFaceType>(typeof(ChatPanelController), "_smileyFaceControllers", typeof(SmileyFaceController), "_smileyFaceType");

            // The daily bonus window's sections, its 3 jokers and its animations hidden until shown; the store button's offer countdown
            // shows with its offer.
            Player.RegisterPrefabValue(typeof(DailyBonusWindowController), "_megaBonusObject.BonusType", DailyBonusStrings.BonusType.MegaBonus);
            Player.RegisterPrefabValue(typeof(DailyBonusWindowController), "_friendsBonusObject.BonusType", DailyBonusStrings.BonusType.FriendsBonus);
            Player.RegisterPrefabValue(typeof(DailyBonusWindowController), "_consecutiveDaysBonusObject.BonusType", DailyBonusStrings.BonusType.ConsecutiveBonus);
            Player.RegisterPrefabValue(typeof(DailyBonusWindowController), "_jokers", new GameObject[3]);
            foreach (var hidden in new[] { "_jokers[0]", "_jokers[1]", "_jokers[2]", "_coinsAnimation", "_arrowsAnimation" })
            {
                Player.RegisterPrefabInactive(typeof(DailyBonusWindowController), hidden);
            }
            Player.RegisterPrefabParent(typeof(StoreButtonController), "_offerCountdownText", "_storeButtonPromotion");
            // The play-now window's stake controls and its caption, hidden with their panels.
            foreach (var stakeControl in new[] { "PlayButton", "IncreaseBuyInButton", "DecreaseBuyInButton", "BuyInText" })
            {
                Player.RegisterPrefabParent(typeof(LobbyPlayNowSubMenuView), stakeControl, "BuyInPlayPanel");
            }
            Player.RegisterPrefabParent(typeof(LobbyPlayNowSubMenuView), "Caption", "TitleGameObject");
            // The inbox's coins burst out only when a gift is collected.
            Player.RegisterPrefabInactive(typeof(LobbyInboxSubMenu), "_coins");
            // The players' stats show their level in white after a cyan caption, as the wallet shows its caption.
            foreach (var stats in new[] { typeof(LobbyPlayNowPlayerStatsController), typeof(LobbyProfilePlayerStatsController), typeof(ExtendedPlayerStatsController), typeof(PokerKO.UI.Tournament.Components.TournamentPlayerStatsController),
                typeof(GameScenePlayerStatsController), typeof(AppFriendStatsController) })
            {
                Player.RegisterPrefabValue(stats, "_levelCaptionColor", AppConfig.ColorsConfig.Cyan);
                Player.RegisterPrefabValue(stats, "_levelColor", Color.white);
            }

            // The table's one remaining-cards panel and one joker panel, which the deck and the opponent's side name too.
            Player.RegisterPrefabReference(typeof(GameSceneController), "View.RemainingCardsPanelController", "View.DeckController._remainingCardsPanelController");
            Player.RegisterPrefabReference(typeof(GameSceneController), "View.JokerController", "View.EnemyCardPlayerController.JokerController");
        }

        // An array of controllers holding one of each value of an enum, in order.
        private static void RegisterOneOfEach<TEnum>(Type owner, string arrayField, Type controller, string valueField) where TEnum : Enum
        {
            var values = Enum.GetValues(typeof(TEnum));
            Player.RegisterPrefabValue(owner, arrayField, Array.CreateInstance(controller, values.Length));
            for (int i = 0; i < values.Length; i++)
            {
                Player.RegisterPrefabValue(owner, arrayField + "[" + i + "]." + valueField, values.GetValue(i));
            }
        }

        private static void RegisterTournamentTree(Type tree, params int[] matchesByRound)
        {
            foreach (var half in new[] { "_left", "_right" })
            {
                Player.RegisterPrefabValue(tree, half, new TournamentRound[matchesByRound.Length]);
                for (int i = 0; i < matchesByRound.Length; i++)
                {
                    Player.RegisterPrefabValue(tree, half + "[" + i + "]._matches", new List<TournamentMatchController>(new TournamentMatchController[matchesByRound[i]]));
                }
            }
        }

        // The server URL setting: the saved model's, else the app's default.
        public static string ServerUrl()
        {
            var saved = AppModel.Load(StorageType.Documents, AppModel.FILE_NAME);
            return null != saved && !string.IsNullOrEmpty(saved.ServerUrl) ? saved.ServerUrl : AppController.kDefaultServerUrl;
        }
    }
}
