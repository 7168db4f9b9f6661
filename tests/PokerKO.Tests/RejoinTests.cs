/*
 * Checks that a player returns to his table after a dropped connection or a new start, and that a
 * match keeps running while he is away. The first two tests play through the UI with GameRun and
 * compare a snapshot from TableShown, which parses the indented screen dump with HandsShown,
 * before and after leaving. The third skips the UI: LogIn, GetGame and NetworkTests.Run send
 * PokerApp commands straight to the server so login locations and GetGame answers can be asserted.
 * PlaceCards and TableBeforeLeaving wait on the server's Match state before acting, so each click
 * lands on the user's turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.GetGame;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using UnityEngine;
using Xunit;
using Match = PokerKO.Server.Match;

namespace PokerKO.Tests
{
    // Back at the table after the connection dropped or the program started anew: the login's location, GetGame
    // answered from the match, which ran on while the player was away.
    public class RejoinTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void DroppedConnectionAndANewStartBringThePlayerBackToHisHandsAndHeFinishesTheMatch()
        {
            var user = _game.EnterLobby("rejoining");
            // A short server move time keeps the opponent's turns quick, so the waits below stay
            // within their limits.
            _game.Server.ServerMoveTime = TimeSpan.FromSeconds(0.1);
            _game.Do("click PlayNowSubMenu/Button");
            _game.Do("click PlayButton/Button");
            _game.WaitUntil(() => user.Match != null, 5);
            var match = user.Match;
            var side = match.SideOf(user);
            PlaceCards(match, side, 2);

            var table = TableBeforeLeaving(match, side);
            // After the drop, two seconds must be enough for the client to reconnect, send GetGame
            // and rebuild the same table.
            _game.Server.DropPlayer(user.Person.Id);
            _game.Do("wait 2");
            Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.GetGame);
            Assert.Equal(table, TableShown());
            // The server's hand sizes summed must equal the count of card numbers shown, split on
            // spaces.
            Assert.Equal(side.Hands.Sum(hand => hand.Count), HandsShown(_game.Screen, "UserCardPlayerController").Sum(hand => hand.Split(' ').Length));
            PlaceCards(match, side, 3);

            // the program starts anew (the same server): the login takes the player to his table
            table = TableBeforeLeaving(match, side);
            // The restart keeps the same GameRun and server, so the login must send the player
            // straight back to the table.
            _game.Start(3);
            Assert.Equal(table, TableShown());
            // 20 - 2 - 3 places the 15 cards left of the 20 the test places before the betting
            // turn.
            PlaceCards(match, side, 20 - 2 - 3);

            _game.WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Betting, 10);
            _game.Do("wait 1");
            _game.Do("click BettingController/CheckButton/Button");
            _game.WaitUntil(() => _game.Screen.Contains("ResultText"), 40);
            var over = side.GameOver;
            Assert.Contains(string.Format("ScoreText \"{0} : {1}\"", over.UserScore, over.OpponentScore), _game.Screen);
            Assert.Equal(0, side.Skips);
            // Chips must be the 10000 start less 500 plus the match's reward, e.g. a reward of 900
            // gives 10400; no skips, since the player was back in time for every turn.
            Assert.Equal(10000 - 500 + over.ChipReward, user.Person.Chips);
        }

        // a new start during the tutorial comes back to its table and its steps
        [Fact]
        public void TutorialStartedAgainComesBackToItsTableAndItsSteps()
        {
            _game.Start();
            _game.Do("click PlayNowSubMenu/Button");
            _game.WaitUntil(() => _game.Screen.Contains("StartButton"), 15);
            _game.Do("click StartButton/Button");
            // The tutorial player's id is the one the app saved, as the test never names one.
            var user = _game.Server.FindPlayer(AppModel.Instance.PlayerID);
            var match = user.Match;
            var table = TableBeforeLeaving(match, match.SideOf(user));

            _game.Start(3);

            Assert.Equal(table, TableShown());
            Assert.Contains("FirstLine \"Play 5 simultaneous hands of poker\"", _game.Screen);
        }

        [Fact]
        public void MatchOfAPlayerAwayRunsOnHisTurnsAreSkippedAndHeComesBackToItsResultUntilHeQuits()
        {
            // Zero move and turn times let the server play the match on without delay while the
            // player is away.
            _game.Server.ServerMoveTime = TimeSpan.Zero;
            _game.Server.TurnTime = TimeSpan.Zero;
            Assert.Equal(PlayerLocation.Lobby, LogIn("away"));
            var user = _game.Server.FindPlayer("away");
            NetworkTests.Run(PokerApp.Instance.Join(500));
            var match = user.Match;

            // away before his first Ready: the deal and the opponent's turns go on without him
            _game.Server.DropPlayer("away");
            // Polls up to 50 times at 0.1 s, about 5 seconds, for the match to end.
            for (int i = 0; i < 50 && !match.IsOver; i++)
            {
                Player.Wait(0.1f);
            }
            Assert.True(match.IsOver);
            // The absent side is expected to have been skipped twice by the time the match ends.
            Assert.Equal(2, match.SideOf(user).Skips);

            Assert.Equal(PlayerLocation.Game, LogIn("away"));
            var game = GetGame();
            Assert.True(game.GameOver.IsForfeit);
            Assert.Equal(match.Info.Id, game.GameInfo.Id);
            Assert.Null(game.TurnWait);

            // Quitting leaves the finished match, so the next login returns Lobby and GetGame is
            // refused with InvalidGameId.
            NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Quit));
            Assert.Equal(PlayerLocation.Lobby, LogIn("away"));
            var refused = NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.GetGame, new GetGameMessage()));
            Assert.Equal(PokerReturnCode.InvalidGameId, refused.Response.ReturnCode);
        }

        // the user drags each card into his first hand with room in the row
        private void PlaceCards(Match match, MatchSide side, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each drag waits for the user's own playing turn, so the card is dropped when the
                // server takes a move from him.
                _game.WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Playing, 10);
                _game.Do("wait 0.3");
                var placed = side.Hands.Sum(hand => hand.Count);
                // MatchTests.FreeHand picks the hand to drop into; the assertion requires the
                // server to count exactly one more placed card.
                _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers" + MatchTests.FreeHand(match, side));
                Assert.Equal(placed + 1, side.Hands.Sum(hand => hand.Count));
            }
        }

        // the table the user sees at his turn, once the last moves are shown
        private string TableBeforeLeaving(Match match, MatchSide side)
        {
            _game.WaitUntil(() => match.Mover == side, 10);
            _game.Do("wait 0.5");
            return TableShown();
        }

        // both card players' hands and the user's upcoming card, as the screen shows them
        private string TableShown()
        {
            var screen = _game.Screen;
            // The upcoming card is the line right after the one reading UserCard, or empty when
            // there is none.
            var upcoming = screen.Split('\n').SkipWhile(line => line.Trim() != "UserCard").Skip(1).FirstOrDefault() ?? "";
            // User hands, enemy hands and the upcoming card are joined into one string, e.g. "7 Q
            // | 3 / K | 2 5 / A".
            return string.Join(" | ", HandsShown(screen, "UserCardPlayerController")) + " / "
                + string.Join(" | ", HandsShown(screen, "EnemyCardPlayerController")) + " / " + upcoming.Trim();
        }

        // the numbers of the cards in each hand of that card player, e.g. "7 Q"
        private static List<string> HandsShown(string screen, string cardPlayer)
        {
            var hands = new List<string>();
            // indent stays -1 until the card player's own line is found, then holds that line's
            // depth.
            var indent = -1;
            foreach (var line in screen.Split('\n').Select(line => line.TrimEnd()))
            {
                var name = line.TrimStart();
                var depth = line.Length - name.Length;
                if (indent < 0)
                {
                    indent = name == cardPlayer ? depth : -1;
                }
                else if (depth <= indent)
                {
                    // A line at or above the card player's depth ends its subtree, so later
                    // controllers are not read.
                    break;
                }
                else if (depth == indent + 2 && name.StartsWith("HandControllers"))
                {
                    // Each HandControllers line two spaces deeper opens a new, empty hand.
                    hands.Add("");
                }
                else if (depth == indent + 6 && name.StartsWith("Text0 ") && hands.Count > 0)
                {
                    // Text0 lines six spaces deeper add to the latest hand: Substring(6) drops the
                    // "Text0 " prefix and the quotes are trimmed, so Text0 "7" then Text0 "Q" give
                    // "7 Q".
                    hands[hands.Count - 1] = (hands[hands.Count - 1] + " " + name.Substring(6).Trim('"')).Trim();
                }
            }
            return hands;
        }

        // the game's connection alone logs in: where the server sends the player
        private PlayerLocation LogIn(string playerId)
        {
            // The server is registered under the app's URL before connecting, so the connection
            // made here reaches it.
            _game.Server.Register(AppModel.Instance.ServerUrl);
            if (!PokerApp.Instance.IsConnected)
            {
                NetworkTests.Connect();
            }
            var login = NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Login, new LoginMessage { PlayerId = playerId }));
            // The cast assumes the reply to Login is a LoginResponseMessage; its Location is where
            // the server sends the player.
            return ((LoginResponseMessage)login.ResponseMessage).Location;
        }

        private static GetGameResponseMessage GetGame()
        {
            return (GetGameResponseMessage)NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.GetGame, new GetGameMessage())).ResponseMessage;
        }
    }
}
