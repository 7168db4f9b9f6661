using PokerKO.Server;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game;
using PokerKO.UI.LoadingScreen;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Components.NonAppFriendItem;
using PokerKO.UI.Tournament;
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

        // Registers the scenes and the server stand-in under the app's server URL setting, and loads the first scene.
        public static PokerServer Start(PokerServer server = null)
        {
            Player.RegisterScene(kFirstScene, typeof(AppController), typeof(LoadingSceneController), typeof(TutorialManager));
            Player.RegisterScene("Lobby", typeof(LobbySceneController));
            Player.RegisterScene("Game", typeof(GameSceneController));
            Player.RegisterScene("Tournament", typeof(TournamentSceneController));
            RegisterPrefabValues();

            server = server ?? new PokerServer(AppModel.CurrentServerVersion);
            server.Register(ServerUrl());
            SceneManager.LoadScene(kFirstScene);
            return server;
        }

        // What Unity's editor set in the scenes and prefabs that the code doesn't give.
        private static void RegisterPrefabValues()
        {
            // A table row of friends holds as many cells as its table has columns (UIService: 2 who don't play, 3 to challenge).
            Player.RegisterPrefabValue(typeof(NonAppFriendItemCompositeCell), "CellArr", new TableCell[2]);
            Player.RegisterPrefabValue(typeof(ChallengeableFriendItemCompositeCell), "CellArr", new TableCell[3]);

            // The table's one remaining-cards panel and one joker panel, which the deck and the opponent's side name too.
            Player.RegisterPrefabReference(typeof(GameSceneController), "View.RemainingCardsPanelController", "View.DeckController._remainingCardsPanelController");
            Player.RegisterPrefabReference(typeof(GameSceneController), "View.JokerController", "View.EnemyCardPlayerController.JokerController");
        }

        // The server URL setting: the saved model's, else the app's default.
        public static string ServerUrl()
        {
            var saved = AppModel.Load(StorageType.Documents, AppModel.FILE_NAME);
            return null != saved && !string.IsNullOrEmpty(saved.ServerUrl) ? saved.ServerUrl : AppController.kDefaultServerUrl;
        }
    }
}
