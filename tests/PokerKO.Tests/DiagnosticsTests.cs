/*
 * Runs the game with or without the permission-level environment variable that GameStart reads. It
 * checks the debug panel's effect on the server player, and that the server refuses
 * ChangeServerSettings without the permission. It also checks the switch to the live server
 * address saved in the model, and that the push token registered at start goes with the login.
 * Dispose clears the variable so it does not carry into later tests.
 */
using System;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Host;
using PokerKO.Net;
using PokerKO.Net.Messages.Debug;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using Prime31;
using Xunit;

namespace PokerKO.Tests
{
    // The debug panel (for a player with a permission level, given by the host's setting), the server settings it
    // changes, the server switch, and the push registration at the start.
    public class DiagnosticsTests : IDisposable
    {
        /// <summary>
        /// Controller name of the daily bonus window, looked for in the screen text.
        /// </summary>
        private const string kWheel = "DailyBonusWindowController";

        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(GameStart.kPermissionLevelVariable, null);
            _game.Dispose();
        }

        [Fact]
        public void PanelWithThePermissionAddsChipsAndResetsTheDailyBonus()
        {
            // Set before EnterLobby so that the game started there reads permission level 1 and
            // draws the panel.
            Environment.SetEnvironmentVariable(GameStart.kPermissionLevelVariable, "1");
            var player = _game.EnterLobby("tester");
            var screen = _game.Screen;
            Assert.DoesNotContain(kWheel, screen);
            Assert.Contains("GUI label \"Version:3.1.3\"", screen);

            _game.Do("click ...");
            _game.Do("click Add 10k chips");

            // 20,000 is the starting 10,000 plus the 10,000 added, matching kStartingChips + 10000
            // below.
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 20,000\"", _game.Screen);
            Assert.Equal(PokerServer.kStartingChips + 10000, player.Person.Chips);

            _game.Do("click Reset daily bonus");
            _game.Do("wait 2");

            Assert.Contains(kWheel, _game.Screen);
            Assert.True(player.NextDailyBonus <= _game.Server.Now);
            // Only one ChangeServerSettingsMessage reaches the server across both panel clicks.
            Assert.Single(_game.Server.Received, r => r.Message is ChangeServerSettingsMessage);
        }

        [Fact]
        public void WithoutThePermissionNoPanelAndTheServerRefusesItsOperations()
        {
            _game.Start();
            var player = _game.Server.FindPlayer(_game.SavedModel.PlayerID);
            var nextBonus = player.NextDailyBonus;

            // No GUI label at all means no debug panel was drawn.
            Assert.DoesNotContain("GUI ", _game.Screen);
            // Sent straight through PokerApp, bypassing the panel; the log reports AccessDenied
            // and NextDailyBonus stays unchanged.
            PokerApp.Instance.Execute(OperationCode.ChangeServerSettings, new ChangeServerSettingsMessage { ResetDailyBonusTimer = true });
            var output = _game.Do("wait 1");

            Assert.Contains("Command:ChangeServerSettings result:" + (short)ErrorCode.AccessDenied, output);
            Assert.Equal(nextBonus, player.NextDailyBonus);
        }

        [Fact]
        public void LiveServerSwitchRetriesThereAndTheNextStartLogsInThere()
        {
            Environment.SetEnvironmentVariable(GameStart.kPermissionLevelVariable, "1");
            _game.Start();
            var logins = _game.Server.Received.Count(r => r.Code == OperationCode.Login);

            _game.Do("click ...");
            var output = _game.Do("click Live server") + _game.Do("wait 3");

            Assert.Contains("CONNECTION LOST", _game.Screen);
            // Connecting to the new address fails in this run and is logged one to three times
            // during the wait; no new login reaches the server.
            Assert.InRange(output.Split('\n').Count(l => l.Contains("ExceptionOnConnect")), 1, 3);
            Assert.Equal(logins, _game.Server.Received.Count(r => r.Code == OperationCode.Login));
            Assert.Equal("live.pokerserver.example:5055", _game.SavedModel.ServerUrl);

            // The restart uses the saved URL, logs in there, and the server is now registered at
            // that address.
            Assert.Contains("Welcome back", _game.Start());
            Assert.Equal("live.pokerserver.example:5055", _game.Server.Address);
        }

        [Fact]
        public void PushTokenThatCameGoesWithTheLogin()
        {
            _game.Start();

            // Exactly one push registration happens at start, and its token must be the one in the
            // first login.
            Assert.Single(GoogleCloudMessaging.Registrations);
            var login = (LoginMessage)_game.Server.Received.First(r => r.Code == OperationCode.Login).Message;
            Assert.NotNull(login.DeviceToken);
            Assert.Equal(GoogleCloudMessaging.DeviceToken, login.DeviceToken);
            Assert.Equal(DevicePlatform.Android, login.DevicePlatform);
            Assert.Equal(login.DeviceToken, _game.Server.FindPlayer(login.PlayerId).DeviceToken);
        }
    }
}
