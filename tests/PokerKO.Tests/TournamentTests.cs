using System;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Server;
using Xunit;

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
        public void JoinBelowTheTournamentsLevelIsRefusedAndCostsNothing()
        {
            var player = StartInLobby(20000);
            _game.Do("click TournamentScrollCell#3/Button");
            Assert.Contains("COLOSSEUM TOURNAMENT", _game.Screen);

            // the server knows the player one level lower than the lobby showed
            player.Person.Level = 0;
            _game.Do("click PlayButton/Button");
            _game.Do("wait 1");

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
            Assert.False(_game.Server.FindTournament(kPlayerId).IsFull);
            var tournament = _game.Server.FindTournament(kPlayerId);
            Assert.NotNull(tournament);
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
            _game.SaveModel(new AppModel { PlayerID = kPlayerId, TutorialFinished = true, GameSettings = new GameSettings() });
            _game.Start();
            var player = _game.Server.FindPlayer(kPlayerId);
            player.Person.Level = 1;
            player.Person.Chips = chips;
            player.NextDailyBonus = _game.Server.Now.AddDays(1);
            _game.Start();
            _game.Do("click ExitButton");
            return player;
        }

        // Rome's cell in front of the scroll, then PLAY in the tournament's window
        private void JoinRome()
        {
            _game.Do("click TournamentScrollCell#3/Button");
            _game.Do("click PlayButton/Button");
        }
    }
}
