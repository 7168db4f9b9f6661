/*
 * Covers the branches of app start through GameRun: a new player reaches the tutorial, a saved
 * returning player the lobby, a version mismatch the outdated-version window, a server that is
 * down the NO SIGNAL window until it answers, and a dropped player a second login. Several tests
 * start twice: the first start creates the player on the server, his fields are then set, and the
 * second start shows them.
 */
using System;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using Xunit;

namespace PokerKO.Tests
{
    // The start: the first scene, the login against the server stand-in, the lobby and the branches of the start.
    public class StartTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void NewPlayerLogsInAndLandsInTheTutorialsFirstWindow()
        {
            _game.Start();

            var screen = _game.Screen;
            Assert.Contains("TutorialIntroLobbyController", screen);
            Assert.Contains("to start the tutorial", screen);
            Assert.DoesNotContain("NO SIGNAL", screen);
            // Single requires exactly one Login request, carrying the id the app saved.
            var login = _game.Server.Received.Single(r => r.Code == OperationCode.Login);
            Assert.Equal(_game.SavedModel.PlayerID, ((LoginMessage)login.Message).PlayerId);
            Assert.True(_game.SavedModel.ConfigsLoaded);
        }

        [Fact]
        public void ReturningPlayerSeesTheLobbyWithWhatTheServerKeeps()
        {
            _game.SaveModel(new AppModel { PlayerID = "returning", TutorialFinished = true, GameSettings = new GameSettings() });
            _game.Start();
            var player = _game.Server.FindPlayer("returning");
            player.Person.Chips = 25000;
            player.Person.Level = 3;
            // Both bonuses lie ahead of server time, so no daily bonus window opens and the hourly
            // timer reads 29 or 30 minutes, 29 allowing for time passing during start.
            player.NextDailyBonus = _game.Server.Now.AddDays(1);
            player.NextHourlyBonus = _game.Server.Now.AddMinutes(30);

            _game.Start();

            var screen = _game.Screen;
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 25,000\"", screen);
            Assert.Contains("Level \"LEVEL 3\"", screen);
            Assert.Contains("Text \"QUICK PLAY\"", screen);
            Assert.Contains("Text \"INBOX\"", screen);
            Assert.Contains("TournamentScrollCell", screen);
            Assert.Matches("TimerText \"(29|30):", screen);
            Assert.DoesNotContain("TutorialIntroLobbyController", screen);
            Assert.DoesNotContain("DailyBonusWindowController", screen);
        }

        [Fact]
        public void AnotherServerVersionShowsTheOutdatedVersionWindow()
        {
            _game.Server.ServerVersion = AppModel.CurrentServerVersion + 1;

            _game.Start();

            Assert.Contains("OUTDATED VERSION", _game.Screen);
            Assert.Contains("Please install the latest update", _game.Screen);
        }

        [Fact]
        public void NoSignalWindowStaysUntilTheServerAnswers()
        {
            _game.Server.IsDown = true;

            // Seven seconds with the server down must give two to four failed connection attempts
            // and no request received.
            var output = _game.Start(7f);

            Assert.Contains("NO SIGNAL", _game.Screen);
            Assert.InRange(output.Split('\n').Count(l => l.Contains("ExceptionOnConnect")), 2, 4);
            Assert.Empty(_game.Server.Received);

            _game.Server.IsDown = false;
            // Once the server is back, a retry within four seconds logs in exactly once and closes
            // the window.
            _game.Do("wait 4");

            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.Login);
            Assert.DoesNotContain("NO SIGNAL", _game.Screen);
        }

        [Fact]
        public void DroppedPlayerLogsInAgain()
        {
            _game.Start();
            var playerId = _game.SavedModel.PlayerID;

            _game.Server.DropPlayer(playerId);
            var output = _game.Do("wait 4");

            Assert.Contains("Welcome back", output);
            // Two logins for the same id: the one at start and the one after the drop.
            Assert.Equal(2, _game.Server.Received.Count(r => r.Message is LoginMessage && ((LoginMessage)r.Message).PlayerId == playerId));
            Assert.True(_game.Server.FindPlayer(playerId).IsOnline);
        }

        [Fact]
        public void BackButtonInTheLobbyAsksBeforeQuitting()
        {
            _game.SaveModel(new AppModel { PlayerID = "leaving", TutorialFinished = true, GameSettings = new GameSettings() });
            _game.Start();
            _game.Server.FindPlayer("leaving").NextDailyBonus = _game.Server.Now.AddDays(1);
            _game.Start();

            // the first back press closes the Facebook window the lobby opened, the next one asks
            _game.Do("key Escape");
            _game.Do("key Escape");
            Assert.Contains("GAME QUITTING", _game.Screen);

            Assert.Contains("Application.Quit", _game.Do("click ConfirmButton"));
        }
    }
}
