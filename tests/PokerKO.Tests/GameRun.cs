using System;
using System.IO;
using ExitGames.Client.Photon;
using Facebook.Unity;
using PokerKO.Domain;
using PokerKO.Host;
using PokerKO.Server;
using Prime31;
using SyroLio.Core;
using UnityEngine;
using Xunit;

namespace PokerKO.Tests
{
    // The game started as the host starts it, in a data folder of its own, driven by the player's commands.
    public sealed class GameRun : IDisposable
    {
        public readonly PokerServer Server = new PokerServer(AppModel.CurrentServerVersion);
        /// <summary>
        /// A fresh folder per run, so no run finds a model saved by another.
        /// </summary>
        private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "PokerKO.Tests", Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            // Set before anything starts, so every start of this run reads and writes the model in
            // this folder.
            Environment.SetEnvironmentVariable("POKERKO_DATA", _dataFolder);
            Clear();
        }

        // What the app saved before this start: a player who has played here already.
        public void SaveModel(AppModel model)
        {
            AppModel.Save(model, StorageType.Documents, AppModel.FILE_NAME);
        }

        public AppModel SavedModel
        {
            get { return AppModel.Load(StorageType.Documents, AppModel.FILE_NAME); }
        }

        // Starts the game (again, on the same data folder and server) and lets it run the given seconds.
        public string Start(float seconds = 3f)
        {
            // The engine state is reset on each start, while the server and the data folder carry
            // over between starts.
            Player.Reset();
            GameStart.Start(Server);
            return Do("wait " + seconds);
        }

        // A returning player (no daily bonus due) connects Facebook in the window the lobby opens.
        public void ConnectReturningPlayer()
        {
            EnterLobby("returning", 0, "LoginButton");
            Do("wait 2");
        }

        // a returning player in the lobby (with that much experience), the daily bonus taken, the Facebook window
        // closed with that button
        public ServerPlayer EnterLobby(string playerId, int experience = 0, string facebookButton = "ExitButton")
        {
            SaveModel(new AppModel { PlayerID = playerId, TutorialFinished = true, GameSettings = new GameSettings() });
            // The first start creates the player on the server. Only after that can his bonus date
            // and experience be set, and the second start then sees them.
            Start();
            var player = Server.FindPlayer(playerId);
            player.NextDailyBonus = Server.Now.AddDays(1);
            player.Person.Experience = experience;
            Start();
            Assert.Contains("FacebookConnectWindowController", Screen);
            Do("click " + facebookButton);
            return player;
        }

        // runs the game until the condition holds, at most that many seconds
        public void WaitUntil(Func<bool> condition, int seconds)
        {
            // Five waits of 0.2 s per second, so 10 seconds allows up to 50 waits. If the
            // condition still fails after that, the assert below fails the test.
            for (int i = 0; i < 5 * seconds && !condition(); i++)
            {
                Do("wait 0.2");
            }
            Assert.True(condition());
        }

        public string Do(string command)
        {
            return Player.Execute(command);
        }

        public string Screen
        {
            get { return Player.Execute("show"); }
        }

        public void Dispose()
        {
            Clear();
            Environment.SetEnvironmentVariable("POKERKO_DATA", null);
            if (Directory.Exists(_dataFolder))
            {
                Directory.Delete(_dataFolder, true);
            }
        }

        private static void Clear()
        {
            Player.Reset();
            PhotonServers.Clear();
            FacebookStandIn.Reset();
            GoogleCloudMessaging.Reset();
        }
    }
}
