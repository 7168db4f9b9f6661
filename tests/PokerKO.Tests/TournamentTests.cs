using System;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.GetPersonProfiles;
using PokerKO.Server;
using Xunit;
using Match = PokerKO.Server.Match;

namespace PokerKO.Tests
{
    // Tournaments: Rome from the lobby's scroll, the join with the buy-in, the tree the server fills with stand-ins and
    // runs, the player's match at the table, the result; a join the server refuses; the way back into the tree.
    public class TournamentTests : IDisposable
    {
        private const string kPlayerId = "tournament-player";
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void PlayerJoinsRomeWinsItsThreeMatchesAndTheLobbyShowsThePrize()
        {
            var player = StartInLobby(10000);
            // A quicker pace and move time keep rounds inside the 10- to 30-second waits.
            _game.Server.TournamentPace = TimeSpan.FromSeconds(0.1);
            _game.Server.ServerMoveTime = TimeSpan.FromSeconds(0.05);
            // the first round's deal: the player (the upper seat, first to move) gets the five better hands
            _game.Server.NextTournamentDeck = MatchTests.DeckOf(
                new[] { "AS AH AD AC KS", "KH KD KC QS QH", "9C 8C 7C 6C 5C", "JD JC JS JH 3S", "2S 4S 6S 8S 10S" },
                new[] { "2H 3H 4D 5H 7S", "2D 3D 4C 5D 7D", "2C 3C 4H 5S 7C", "6D 8H 9D 10D QD", "6H 8D 9H 10H QC" });
            JoinRome();
            var tree = _game.Server.FindTournament(kPlayerId).Tournament;
            // The join takes the whole 10000 as buy-in, and the participation counts at the join.
            Assert.Equal(0, player.Person.Chips);
            Assert.Equal(1, player.Profile.FindRing(GameType.RomeCasino).Participations);

            // the first round at the table, card by card, then back to the tree
            var match = WaitForMatch(player, null);
            var side = match.SideOf(player);
            Assert.Equal(new[] { 4 }, match.Info.ClosedRowsIndexArray);
            // The match itself takes no buy-in; the tournament's was paid at the join.
            Assert.Equal(0, match.BuyIn);
            for (int placed = 0; placed < 20; placed++)
            {
                WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Playing, 10);
                // Each card goes to the first hand with at most Row cards, the first with room in
                // the current row. With Row 1, a hand of 1 card still takes one.
                _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers" + Array.FindIndex(side.Hands, hand => hand.Count <= match.Row));
            }
            WaitUntil(() => _game.Screen.Contains("TournamentGameResultWindowController"), 30);
            // 5:0 follows from the deal above: each of the player's hands beats the one against
            // it.
            Assert.Contains("ScoreText \"5 : 0\"", _game.Screen);
            _game.Do("click ResultButton/Button");
            Assert.Contains("ResultText \"WIN 5:0\"", _game.Screen);

            // the semi-final and the final: each opponent gives up at the table ("opponent disconnected")
            for (int round = 2; round <= 3; round++)
            {
                match = WaitForMatch(player, match);
                // The opponent forfeits, so the round ends without play.
                _game.Server.Forfeit(match.Other(match.SideOf(player)).Player.Person.Id);
                _game.Do("wait 0.5");
                // OK closes the notice before the result window comes.
                _game.Do("click OkButton");
                WaitUntil(() => _game.Screen.Contains("TournamentGameResultWindowController"), 10);
                _game.Do("click ResultButton/Button");
            }

            // the champion's tree, the result window, the lobby
            _game.Do("click ResultsButton");
            var result = _game.Screen;
            Assert.Contains("ResultText \"YOU WON COLOSSEUM TOURNAMENT\"", result);
            Assert.Contains("RewardText \"+ $ 50,000", result);
            // One "YOU WIN" line per round.
            Assert.Equal(3, result.Split('\n').Count(line => line.Contains("Result \"YOU WIN")));
            var knockedOut = (GetPersonProfilesMessage)_game.Server.Received.Last(r => r.Code == OperationCode.GetPersonProfiles).Message;
            // The profiles asked for are those of the three opponents, in the order of the
            // player's matches.
            Assert.Equal(tree.GetMatches(kPlayerId).Select(m => m.GetOpponent(kPlayerId)), knockedOut.PersonIds);
            var ring = player.Profile.FindRing(GameType.RomeCasino);
            // One tournament won: Victories 1, Level 1, Progress 0.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { ring.Victories, ring.Level, ring.Progress });

            _game.Do("click LobbyButton/Button");
            _game.Do("wait 3");
            // The prize comes on top of the 0 chips left after the buy-in.
            Assert.Equal(50000, player.Person.Chips);
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 50,000\"", _game.Screen);
            // The finished tournament is no longer tied to the player.
            Assert.Null(_game.Server.FindTournament(kPlayerId));
        }

        [Fact]
        public void PlayerWhoLeavesTheTreeForfeitsAndTheChampionLeadsTheBoard()
        {
            var player = StartInLobby(20000);
            // A one-second pace keeps the tree from filling before the player leaves.
            _game.Server.TournamentPace = TimeSpan.FromSeconds(1);
            _game.Server.ServerMoveTime = TimeSpan.Zero;
            JoinRome();
            var tournament = _game.Server.FindTournament(kPlayerId);

            // back while the tree fills, and sure
            _game.Do("click BackButton");
            _game.Do("click ConfirmButton");
            Assert.False(tournament.IsFull);
            Assert.Contains("LobbySceneController", _game.Screen);
            // Leaving unties the player at once, though the tournament runs on to its end.
            Assert.Null(_game.Server.FindTournament(kPlayerId));
            WaitUntil(() => tournament.IsFinished, 20);

            // the opponent won the first round without playing, the buy-in stays with the tournament
            var first = tournament.Tournament.GetMatches(kPlayerId).Single();
            Assert.Equal(first.GetOpponent(kPlayerId), first.Winner);
            // The opponent is credited the minimal victory score.
            Assert.Equal(AppConfig.GameConfig.MinimalVictoryScore, first.Player2Score);
            // 20000 less the 10000 buy-in, which is not given back.
            Assert.Equal(10000, player.Person.Chips);
            Assert.Equal(0, player.Profile.FindRing(GameType.RomeCasino).Victories);

            // the stand-in champion has the tournament's one victory on the leaderboard
            var champion = _game.Server.FindPlayer(tournament.Tournament.Final.Winner).Person;
            _game.Do("click TournamentScrollCell#3/Button");
            _game.Do("wait 1");
            Assert.Contains("Name \"" + champion.Name + "\"", _game.Screen);
            Assert.Contains("Wins \"1 wins\"", _game.Screen);
        }

        [Fact]
        public void JoinBelowTheTournamentsLevelIsRefusedAndCostsNothing()
        {
            var player = StartInLobby(20000);
            _game.Do("click TournamentScrollCell#3/Button");
            Assert.Contains("COLOSSEUM TOURNAMENT", _game.Screen);
            Assert.Contains("SpecialInfoPanel", _game.Screen);

            // the server knows the player one level lower than the lobby showed
            player.Person.Level = 0;
            _game.Do("click PlayButton/Button");
            _game.Do("wait 1");

            // Exactly one join is sent. A refused join costs no chips and no participation, and
            // the window does not move on to joining.
            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.JoinToTournament);
            Assert.Null(_game.Server.FindTournament(kPlayerId));
            Assert.Equal(20000, player.Person.Chips);
            Assert.Equal(0, player.Profile.FindRing(GameType.RomeCasino).Participations);
            Assert.Contains("LobbyTournamentSubMenu", _game.Screen);
            Assert.DoesNotContain("JOINING TOURNAMENT", _game.Screen);
        }

        [Fact]
        public void RestartedAppTakesThePlayerBackIntoTheTree()
        {
            var player = StartInLobby(10000);
            // back while stand-ins still take their seats
            JoinRome();
            // The tree is still filling when the app restarts.
            Assert.False(_game.Server.FindTournament(kPlayerId).IsFull);
            var tournament = _game.Server.FindTournament(kPlayerId);
            Assert.NotNull(tournament);
            // The count is taken before the restart, so only the requests made since are checked.
            var received = _game.Server.Received.Count;

            _game.Start(5f);

            var screen = _game.Screen;
            Assert.Contains("TournamentTreeController8", screen);
            var opponent = _game.Server.FindPlayer(tournament.PlayerMatch.GetOpponent(kPlayerId));
            Assert.Contains("Name \"" + opponent.Person.Name + "\"", screen);
            // the tree again, its match announced again and the client ready for it
            var sinceRestart = _game.Server.Received.Skip(received).Select(r => r.Code).ToList();
            Assert.Contains(OperationCode.GetTournament, sinceRestart);
            Assert.Contains(OperationCode.MatchReady, sinceRestart);
            Assert.Equal(0, player.Person.Chips);
        }

        // a returning player of level 1 in the lobby (the Facebook window closed) with these chips
        private ServerPlayer StartInLobby(int chips)
        {
            var player = _game.EnterLobby(kPlayerId);
            // The server's values are set first, and the new start makes the lobby show them.
            player.Person.Level = 1;
            player.Person.Chips = chips;
            _game.Start();
            _game.Do("click ExitButton");
            return player;
        }

        // the player's next table match once its turns started
        private Match WaitForMatch(ServerPlayer player, Match previous)
        {
            // The previous match is excluded so that the next round's match is awaited rather than
            // the one just finished.
            WaitUntil(() => player.Match != null && player.Match != previous && player.Match.Phase == MatchPhase.Playing, 20);
            return player.Match;
        }

        private void WaitUntil(Func<bool> condition, int seconds)
        {
            // Five checks a second. For example, 10 seconds allow up to 50 waits of 0.2. The
            // condition is asserted once more at the end.
            for (int i = 0; i < 5 * seconds && !condition(); i++)
            {
                _game.Do("wait 0.2");
            }
            Assert.True(condition());
        }

        // Rome's cell in front of the scroll, then PLAY in the tournament's window
        private void JoinRome()
        {
            _game.Do("click TournamentScrollCell#3/Button");
            _game.Do("click PlayButton/Button");
        }
    }
}
