using System;
using System.Linq;
using System.Text.RegularExpressions;
using PokerKO.Domain;
using SyroLio.Core;
using Xunit;

namespace PokerKO.Tests
{
    // What Unity's prefabs and scenes held, as the engine stand-in builds them: tables of composite cells, subclasses, shared references.
    public class PrefabTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void HandRankInfoShowsItsRowsThroughTheTable()
        {
            _game.EnterLobby("returning");

            // All three outputs are joined so the check for "Mismatching" covers the menu, the
            // click and the wait.
            var output = _game.Do("click SettingsSubMenu") + _game.Do("click HandRankSubMenu/Button") + _game.Do("wait 1");

            // each row a composite cell holding its hand-rank cell, as many as the ranks the data provider gives
            var rows = Regex.Matches(_game.Screen, "HandRankCompositeCell#\\d+\\s+CellArr0\\s+RankImage(?: sprite \\S+)?\\s+Glow\\s+Name \"([^\"]+)\"")
                .Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(14, rows.Length);
            Assert.Equal("ROYAL POKER KO", rows.First());
            Assert.Equal("HIGH CARD", rows.Last());
            Assert.DoesNotContain("Mismatching", output);
        }

        [Fact]
        public void FrontTournamentCellOpensTheTournamentWindowWithItsTopInfo()
        {
            var player = _game.EnterLobby("returning");
            // Changes on the server side only show after a new start, and that start opens the
            // Facebook window again.
            player.Person.Level = 20;
            player.Person.Chips = 1000000;
            _game.Start();
            _game.Do("click ExitButton");

            // every tournament is open at level 20 and the buy-in paid: the scroll shows its front cell second, after the one behind it
            var output = _game.Do("click TournamentScrollCell#2/Button") + _game.Do("wait 1");
            // Read before the window closes. After the close, the last assert checks that it is
            // gone.
            var screen = _game.Screen;
            output += _game.Do("click LobbyTournamentSubMenu/CloseButton") + _game.Do("wait 1");

            Assert.Contains("Title \"RED ZAR TOURNAMENT\"", screen);
            Assert.Contains("RuleSet \"LAST TWO ROWS CLOSED\"", screen);
            Assert.Contains("TipInProgress \"Win the tournament 1 time to get the ring\"", screen);
            // Searched only from the submenu onward, so the lobby's own level text can't match.
            Assert.Contains("Level \"LEVEL 20\"", screen.Substring(screen.IndexOf("LobbyTournamentSubMenu")));
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("LobbyTournamentSubMenu", _game.Screen);
        }
    }
}
