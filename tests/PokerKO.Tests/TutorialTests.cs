using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using PokerKO.UI.Tutorial;
using UnityEngine;
using Xunit;
using Match = PokerKO.Server.Match;

namespace PokerKO.Tests
{
    // The tutorial: a new player's first match against the server stand-in's opponent, from the lobby's QUICK PLAY
    // through the tutorial's steps to the lobby again; a card the tutorial keeps for its own hand; the settings' TUTORIAL.
    public class TutorialTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void NewPlayerPlaysTheTutorialStepByStepToTheLobbyAndItIsSavedAsFinished()
        {
            _game.Start();
            Assert.Contains("SecondLine \"Press “quick play” to start the tutorial\"", _game.Screen);
            var side = SitAtTutorial();
            var match = side.Player.Match;
            var user = side.Player;
            Assert.Equal(GameType.Tutorial, match.Info.Type);
            Assert.Equal(0, match.BuyIn);
            Assert.Equal(new[] { 4 }, match.Info.ClosedRowsIndexArray);

            // what each turn shows: the hand message's second line and arrows, or the tutorial's own message
            var steps = new Dictionary<int, string>();
            // Twenty moves fill the five hands. Each drag adds one card to the five already dealt,
            // so 25 are down after turn 20.
            for (int turn = 1; turn <= 20; turn++)
            {
                WaitForTurn(match, side);
                steps[turn] = Step(_game.Screen);
                // Turn 18's step asks for a joker. Using it on hand 0 sends a Joker operation and
                // leaves the player 2 jokers.
                if (turn == 18)
                {
                    _game.Do("click JokerController/JokerButton/Button");
                    Assert.Contains("FirstLineText \"CLICK A CARD\"", _game.Screen);
                    _game.Do("click TutorialCanvas/HandControllers0/JokerButton");
                    Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.Joker);
                    // the joker control goes back from the tutorial's canvas
                    Assert.Null(GameObject.Find("TutorialCanvas/JokerController"));
                    Assert.Equal(2, user.Person.Jokers);
                }
                _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers" + HandFor(match, side));
                Assert.Equal(5 + turn, side.Hands.Sum(hand => hand.Count));
            }

            Assert.Equal("You have a pair of ACES 0", steps[1]);
            Assert.Equal("You have a potential FLUSH 4", steps[2]);
            Assert.Equal("You have a potential STRAIGHT 2", steps[3]);
            Assert.Equal("TRY ON YOUR OWN", steps[4]);
            Assert.Equal("EACH HAND PLAYS ", steps[6]);
            Assert.Equal("SINGLE DECK GAME", steps[11]);
            Assert.Equal("YOUR OPPONENT CAN'T SEE ", steps[16]);
            Assert.Equal("CLICK A JOKER", steps[18]);
            // The turns not checked above must show no tutorial message at all.
            Assert.Equal(new[] { 5, 7, 8, 9, 10, 12, 13, 14, 15, 17, 19, 20 }, steps.Where(step => step.Value == "").Select(step => step.Key));

            // the tutorial's hands win the showdown, and the result brings the new player to level 1
            _game.WaitUntil(() => _game.Screen.Contains("ResultText"), 40);
            // Winning needs at least 3 of the five hands.
            Assert.True(side.GameOver.UserScore >= 3);
            // hands 1 and 3 are dealt at random: winning them too is a perfect win
            var strings = AppConfig.TextsConfig.Config.GameResultStrings;
            Assert.Contains("ResultText \"" + (side.GameOver.IsPerfectVictory ? strings.PerfectWinCaption : strings.WinCaption) + "\"", _game.Screen);
            Assert.Equal(1, user.Person.Level);
            _game.Do("click LobbyButton/Button");
            _game.Do("wait 3");
            Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.Quit);
            Assert.Contains("Level \"LEVEL 1\"", _game.Screen);
            Assert.Contains("LoginButton", _game.Screen);
            Assert.True(_game.SavedModel.TutorialFinished);
        }

        [Fact]
        public void TutorialCardDroppedOnAnotherHandIsRefusedAndPointsAtItsOwn()
        {
            _game.Start();
            var side = SitAtTutorial();
            var match = side.Player.Match;
            WaitForTurn(match, side);
            _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers0");
            WaitForTurn(match, side);
            // Hand 0 takes the first card. The next card, the ten of clubs, is one the tutorial
            // keeps for its own hand.
            Assert.Equal(new Card(CardSuit.Clubs, CardNumber.Ten).ToString(), match.UpcomingCard.ToString());

            _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers1");
            _game.Do("wait 1");

            // The drop on hand 1 is refused: no second Turn is sent, the counts stay as before,
            // and the step still points at hand 4.
            Assert.Equal(1, _game.Server.Received.Count(r => r.Code == OperationCode.Turn));
            Assert.Equal(new[] { 2, 1, 1, 1, 1 }, side.Hands.Select(hand => hand.Count));
            Assert.Equal("You have a potential FLUSH 4", Step(_game.Screen));
            _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers4");
            Assert.Equal(new[] { 2, 1, 1, 1, 2 }, side.Hands.Select(hand => hand.Count));
        }

        [Fact]
        public void SettingsTutorialButtonStartsTheTutorialAgainForAReturningPlayer()
        {
            // This is a saved player who already finished the tutorial. The first start creates
            // them on the server. Level 3 and a daily bonus not yet due are then set before the
            // second start.
            _game.SaveModel(new AppModel { PlayerID = "returning", TutorialFinished = true, GameSettings = new GameSettings() });
            _game.Start();
            var user = _game.Server.FindPlayer("returning");
            user.Person.Level = 3;
            user.NextDailyBonus = _game.Server.Now.AddDays(1);
            _game.Start();
            _game.Do("click ExitButton");

            _game.Do("click SettingsSubMenu");
            _game.Do("click TutorialButton/Button");
            _game.WaitUntil(() => _game.Screen.Contains("StartButton"), 15);

            // The settings' TUTORIAL must send QuitTutorial and land in a tutorial match again.
            Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.QuitTutorial);
            Assert.Equal(GameType.Tutorial, user.Match.Info.Type);
            Assert.Contains("FirstLine \"Play 5 simultaneous hands of poker\"", _game.Screen);
        }

        // QUICK PLAY under the tutorial's first window, the table, the intro's START: the player's side of the match
        private MatchSide SitAtTutorial()
        {
            // A 0.1 s server move keeps the twenty turns short.
            _game.Server.ServerMoveTime = TimeSpan.FromSeconds(0.1);
            _game.Do("click PlayNowSubMenu/Button");
            _game.WaitUntil(() => _game.Screen.Contains("StartButton"), 15);
            Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.JoinToTutorial);
            var user = _game.Server.FindPlayer(AppModel.Instance.PlayerID);
            _game.Do("click StartButton/Button");
            return user.Match.SideOf(user);
        }

        private void WaitForTurn(Match match, MatchSide side)
        {
            _game.WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Playing, 10);
            // This gives the screen 0.3 s before a step is read from it.
            _game.Do("wait 0.3");
        }

        // a tutorial card's own hand, any other card the first hand with room in the row
        private static int HandFor(Match match, MatchSide side)
        {
            var card = match.UpcomingCard;
            // If Row is 1 and counts are {2,1,1,1,1}, the first hand with room is 1. When no hand
            // has room, FindIndex gives -1.
            return TutorialManager.Instance.IsImportantCard(card)
                ? TutorialManager.Instance.GetHandIndexByCard(card)
                : Array.FindIndex(side.Hands, hand => hand.Count <= match.Row);
        }

        // the tutorial's message on the screen: the hand message's second line with its arrows, or the first text of
        // the tutorial's own message; "" when none shows
        private static string Step(string screen)
        {
            var lines = screen.Split('\n');
            var message = Array.FindIndex(lines, line => line.Trim() == "SelectHandMessageController");
            if (message >= 0)
            {
                // Everything under the message node is indented deeper than it. Reading stops at
                // the first line back at its level.
                var indent = lines[message].Length - lines[message].TrimStart().Length;
                var shown = lines.Skip(message + 1).TakeWhile(line => line.Length - line.TrimStart().Length > indent).Select(line => line.Trim()).ToList();
                var secondLine = shown.First(line => line.StartsWith("SecondLine")).Split('"')[1];
                // With no Arrows lines the trailing space stays, as in "EACH HAND PLAYS ".
                return secondLine + " " + string.Join(" ", shown.Where(line => line.StartsWith("Arrows")).Select(line => line.Substring("Arrows".Length)));
            }
            var canvas = Array.FindIndex(lines, line => line.Trim() == "TutorialCanvas");
            // If there is no TutorialCanvas, the index -1 makes Skip(0) search the whole screen.
            var tutorialMessage = lines.Skip(canvas + 1).SkipWhile(line => !(line.Trim().StartsWith("Tutorial") && line.Trim().EndsWith("MessageController"))).Skip(1).FirstOrDefault();
            return tutorialMessage == null ? "" : tutorialMessage.Split('"')[1];
        }
    }
}
