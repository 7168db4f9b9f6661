/*
 * Drives the game through text-screen commands on a GameRun and checks the daily bonus wheel and
 * the lobby's hourly bonus. Each test starts a player in the lobby with StartReturningPlayer and
 * edits that player's server record directly: bonus times, counters. It then clicks and waits. The
 * checks cover three things: the screen text, the requests the server received, and the server
 * player's chips, jokers and next bonus times.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PokerKO.Configs;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Server;
using PokerKO.UI;
using Xunit;

namespace PokerKO.Tests
{
    // The daily bonus wheel a returning player sees in the lobby, and the lobby's hourly bonus button.
    public class BonusTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        // a returning player whose hourly bonus is due (a new player on the server has both due); with the daily bonus
        // due again, the next start shows its wheel
        private ServerPlayer StartReturningPlayer(bool dailyBonusDue = true)
        {
            var player = _game.EnterLobby("bonus");
            if (dailyBonusDue)
            {
                player.NextDailyBonus = _game.Server.Now;
                _game.Start();
            }
            return player;
        }

        /// <summary>
        /// Builds the wallet line as the screen tree prints it: the object's label, then its Text
        /// in quotes, here a colored dollar sign and the chips with thousands separators from
        /// UIService.
        /// </summary>
        private static string Wallet(int chips)
        {
            return "Wallet \"<color=#00E6FFFF>$</color> " + UIService.FormatNumberWithThousandSeperator(chips) + "\"";
        }

        [Fact]
        public void WheelPaysTheServersTotalIntoTheWalletAndJokersToTheProfile()
        {
            var player = StartReturningPlayer();
            // Set after the wheel is already on screen, so collecting moves it from 2 to the 3
            // asserted below.
            player.ConsecutiveDays = 2;
            var chipsBefore = player.Person.Chips;
            var jokersBefore = player.Person.Jokers;
            Assert.Contains("BonusSections4 \"10000\"", _game.Screen);

            _game.Do("click SpinButton");
            // Runs 450 frames (15 / (1/30) s), paced to the wall clock, so the spin and the payout
            // can finish.
            _game.Do("wait 15");

            var total = player.Person.Chips - chipsBefore;
            var screen = _game.Screen;
            Assert.Contains("BonusSum \"" + total + "\"", screen);
            // the mega bonus is the label of a section of the wheel
            var rolled = Regex.Match(screen, "MegaBonusObject[\\s\\S]*?BonusAmountText (\"\\d+\")").Groups[1].Value;
            Assert.NotEmpty(rolled);
            Assert.Matches("BonusSections\\d " + rolled, screen);
            Assert.Equal(3, player.ConsecutiveDays);
            Assert.Equal(jokersBefore + 1, player.Person.Jokers);
            Assert.Contains("Jokers0", screen);
            Assert.DoesNotContain("Jokers1", screen);
            Assert.Equal(player.Person.Jokers, AppModel.Instance.PlayerProfile.Jokers);

            _game.Do("click DailyBonusWindowController/CollectButton");
            _game.Do("wait 3");

            Assert.DoesNotContain("DailyBonusWindowController", _game.Screen);
            Assert.Contains(Wallet(player.Person.Chips), _game.Screen);
            // Collecting moved the next daily bonus about a day past the server clock.
            Assert.True(player.NextDailyBonus > _game.Server.Now.AddHours(23));
        }

        [Fact]
        public void DailyBonusNotDueIsRefusedAndTheWindowCloses()
        {
            var player = StartReturningPlayer();
            // Made not due only after the wheel is shown, so the client still sends one collect
            // request and the server's refusal is what is tested.
            player.NextDailyBonus = _game.Server.Now.AddHours(1);
            var chips = player.Person.Chips;

            _game.Do("click SpinButton");
            _game.Do("wait 1");

            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.CollectDailyBonus);
            Assert.DoesNotContain("DailyBonusWindowController", _game.Screen);
            Assert.Equal(chips, player.Person.Chips);
            Assert.True(AppModel.Instance.DailyBonusAvailable);
        }

        [Fact]
        public void HourlyBonusRefusedWhenNotDueThenCollectedAndCountingDown()
        {
            var player = StartReturningPlayer(false);
            // collected elsewhere since the login: the button still says "Bonus"
            player.NextHourlyBonus = _game.Server.Now.AddMinutes(30);
            var chips = player.Person.Chips;
            Assert.Contains("CollectText \"Bonus\"", _game.Screen);

            _game.Do("click HourlyBonusController/View/CollectButton");
            _game.Do("wait 1");

            Assert.Equal(chips, player.Person.Chips);
            Assert.Contains("CollectText \"Bonus\"", _game.Screen);
            Assert.Contains(Wallet(chips), _game.Screen);

            player.NextHourlyBonus = _game.Server.Now;
            _game.Do("click HourlyBonusController/View/CollectButton");
            _game.Do("wait 1");

            // The payout is the level-0 prize of a freshly built HourlyBonusConfig.
            Assert.Equal(chips + new HourlyBonusConfig().BasePrizeAmountByLevel[0], player.Person.Chips);
            // One second after collecting, the countdown shows just under an hour, e.g. "59:59",
            // so any seconds from 50 to 59 match.
            Assert.Matches("TimerText \"59:5", _game.Screen);
            Assert.Contains(Wallet(player.Person.Chips), _game.Screen);
            // One refused request and one paid request.
            Assert.Equal(2, _game.Server.Received.Count(r => r.Code == OperationCode.CollectHourlyBonus));
        }
    }
}
