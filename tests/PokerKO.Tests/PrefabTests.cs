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

        // A returning player in the lobby, the daily bonus taken and the Facebook window closed.
        private void StartInTheLobby()
        {
            _game.SaveModel(new AppModel { PlayerID = "returning", TutorialFinished = true, GameSettings = new GameSettings() });
            _game.Start();
            _game.Server.FindPlayer("returning").NextDailyBonus = _game.Server.Now.AddDays(1);
            _game.Start();
            _game.Do("click ExitButton");
        }

        [Fact]
        public void HandRankInfoShowsItsRowsThroughTheTable()
        {
            StartInTheLobby();

            var output = _game.Do("click SettingsSubMenu") + _game.Do("click HandRankSubMenu/Button") + _game.Do("wait 1");

            // each row a composite cell holding its hand-rank cell, as many as the ranks the data provider gives
            var rows = Regex.Matches(_game.Screen, "HandRankCompositeCell\\s+CellArr0\\s+RankImage\\s+Glow\\s+Name \"([^\"]+)\"")
                .Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(14, rows.Length);
            Assert.Equal("ROYAL POKER KO", rows.First());
            Assert.Equal("HIGH CARD", rows.Last());
            Assert.DoesNotContain("Mismatching", output);
        }
    }
}
