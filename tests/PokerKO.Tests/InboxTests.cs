/*
 * Each test enters the lobby as the returning player and lets the server act for Blake and Casey
 * while he is away. It then restarts the game so the lobby picks up what was sent. The checks read
 * the lobby inbox counter, the inbox window text, and the server's records: the player's chips,
 * gifts and challenges, and the operations received.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.SendGameChallenge;
using PokerKO.Server;
using Xunit;

namespace PokerKO.Tests
{
    // The inbox: the gifts and challenges friends sent while the player was away, collected, answered, challenged back.
    public class InboxTests : IDisposable
    {
        private const string kPlayerId = "returning";
        private const string kBlake = "100000000000002";
        private const string kCasey = "100000000000003";

        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void GiftCollectedThroughTheInboxRaisesTheWalletAndTheCounterGoesDown()
        {
            StartReturningPlayer(() =>
            {
                _game.Server.FriendSendsGift(kBlake, kPlayerId, false);
                _game.Server.FriendChallenges(kCasey, kPlayerId, 0);
            });
            // One gift plus one challenge make the counter 2.
            Assert.Equal("2", LobbyCounter());

            OpenInbox();
            Assert.Contains("Description \"Sent you a GIFT\"", _game.Screen);
            _game.Do("click InboxItemCompositeCell/CellArr0/Button");
            _game.Do("wait 1");

            var screen = _game.Screen;
            // 11,000 is the starting 10,000 plus the gift's chips, which the next line checks
            // against GeneralConfig.
            Assert.Contains("Wallet \"<color=#00E6FFFF>$</color> 11,000\"", screen);
            Assert.Equal(PokerServer.kStartingChips + _game.Server.GeneralConfig.GiftChips, _game.Server.FindPlayer(kPlayerId).Person.Chips);
            // With the gift collected, only Casey's challenge is still counted.
            Assert.Equal("1", LobbyCounter());
            Assert.Contains("Text \"YOU DON'T HAVE GIFTS\"", screen);
            Assert.Empty(_game.Server.FindPlayer(kPlayerId).Gifts);
            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.ProcessGift);
        }

        [Fact]
        public void GiftsPastTheFirstPageAreListedInOrder()
        {
            StartReturningPlayer(() =>
            {
                // A zero cooldown lets Blake send twelve gifts in a row. Each carries a chip
                // amount equal to its number, so the listed amounts reveal the order.
                _game.Server.GeneralConfig.GiftCooldown = TimeSpan.Zero;
                for (var chips = 1; chips <= 12; chips++)
                {
                    _game.Server.GeneralConfig.GiftChips = chips;
                    _game.Server.FriendSendsGift(kBlake, kPlayerId, false);
                }
            });

            OpenInbox();

            var amounts = Regex.Matches(_game.Screen, "Amount \"\\$ (\\d+)\"").Select(m => int.Parse(m.Groups[1].Value));
            Assert.Equal(Enumerable.Range(1, 12), amounts);
            // With twelve gifts, the gifts count shows "9+".
            Assert.Contains("GiftsCount \"9+\"", _game.Screen);
        }

        [Fact]
        public void RequestAnsweredWithAGiftAndChallengeAnsweredByAChallengeBack()
        {
            StartReturningPlayer(() =>
            {
                _game.Server.FriendSendsGift(kBlake, kPlayerId, true);
                _game.Server.FriendChallenges(kCasey, kPlayerId, 0);
                // Casey turns away after challenging, so the challenge back waits in Casey's list
                // instead of starting a match.
                _game.Server.FindPlayer(kCasey).IsAway = true;
            });
            var player = _game.Server.FindPlayer(kPlayerId);
            var casey = _game.Server.FindPlayer(kCasey);

            OpenInbox();
            // The button on Blake's request answers it by sending Blake a gift, while the player's
            // chips stay at the starting amount.
            _game.Do("click InboxItemCompositeCell/CellArr0/Button");
            _game.Do("click ChallengesTabButton");
            _game.Do("wait 1");
            _game.Do("click InboxChallengeItemCompositeCell/CellArr0/Button");

            var gift = Assert.Single(_game.Server.FindPlayer(kBlake).Gifts);
            Assert.Equal(kPlayerId, gift.Sender.Person.Id);
            Assert.Equal(_game.Server.GeneralConfig.GiftChips, gift.Gift.Chips);
            Assert.Equal(PokerServer.kStartingChips, player.Person.Chips);

            var challenge = (SendGameChallengeMessage)_game.Server.Received.Single(r => r.Code == OperationCode.SendGameChallenge).Message;
            Assert.Equal(kCasey, Assert.Single(challenge.Challenges).PlayerId);
            Assert.Empty(player.Challenges);
            // The challenge back sits in Casey's list with the player as sender and the player's
            // own list is cleared, so the counter reads 0.
            Assert.Equal(kPlayerId, Assert.Single(casey.Challenges).Sender.Person.Id);
            Assert.Equal("0", LobbyCounter());
        }

        // A returning player (no daily bonus due) finds in the lobby, at his next start, what the friends did
        // meanwhile, past the Facebook window.
        private void StartReturningPlayer(Action whileAway)
        {
            _game.EnterLobby(kPlayerId);
            whileAway();
            // The shorter second start picks up the friends' actions; ExitButton then closes the
            // Facebook window it opens again.
            _game.Start(2f);
            _game.Do("click ExitButton");
        }

        // the lobby's inbox counter
        private string LobbyCounter()
        {
            // The leading whitespace keeps "GiftsCount" from matching; an empty counter, or no
            // match, gives an empty string.
            return Regex.Match(_game.Screen, "\\sCount \"(\\d*)\"").Groups[1].Value;
        }

        private void OpenInbox()
        {
            _game.Do("click InboxSubMenu/Button");
            _game.Do("wait 1");
        }
    }
}
