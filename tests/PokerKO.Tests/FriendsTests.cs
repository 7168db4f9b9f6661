/*
 * Checks Facebook connect and gifts between friends through GameRun. The screen text, with color
 * tags stripped by FriendsWindow, must show the friend rows. The PokerServer's player records must
 * hold the friends, the gifts and the operations received. Friends come from FacebookStandIn; the
 * server plays for those who play the game and makes their gifts to the player with
 * FriendSendsGift.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.Gifts;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using Xunit;

namespace PokerKO.Tests
{
    // Facebook connect, the friends window and the gifts between friends.
    public class FriendsTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void ConnectedPlayerSeesTheFriendsWhoPlayAndWhoDontAndStaysConnected()
        {
            _game.ConnectReturningPlayer();

            var me = _game.Server.FindPlayer(FacebookStandIn.Me.Id);
            Assert.True(me.IsOnline);
            Assert.Equal("Alex", me.Person.Name);
            // Sorted because only the set of friends matters, not the order the server keeps;
            // these three are the friends who play.
            Assert.Equal(new[] { "100000000000002", "100000000000003", "100000000000004" }, me.Friends.OrderBy(id => id));

            _game.Do("click FriendsSubMenu/Button");
            var screen = FriendsWindow();
            // the rows' names are cut to their width
            Assert.Contains("Name \"Blake Cart", screen);
            Assert.Contains("Name \"Casey Dunn\"", screen);
            Assert.Contains("Level \"Lvl.12\"", screen);
            // The level shows twice: "Lvl.12" in the stripped row, and the colored LEVEL 12 in the
            // raw screen.
            Assert.Contains("Level \"<color=#00E6FFFF>LEVEL</color> <color=#FFFFFFFF>12</color>\"", _game.Screen);
            Assert.Contains("Name \"Emery Fly", screen);
            Assert.Contains("Name \"Finley Gra", screen);
            Assert.Contains("Name \"Harper Hay", screen);

            // A second start with the saved model must log in with the Facebook id again without
            // the connect window, making two such logins in total.
            _game.Start();

            Assert.DoesNotContain("FacebookConnectWindowController", _game.Screen);
            Assert.Equal(2, _game.Server.Received.Count(r => r.Message is LoginMessage && ((LoginMessage)r.Message).PlayerFacebookId == me.Person.Id));
            Assert.True(me.IsOnline);
        }

        [Fact]
        public void GiftSentToAFriendOnceAndOneReceivedFromAFriend()
        {
            _game.ConnectReturningPlayer();
            var blake = _game.Server.FindPlayer("100000000000002");
            _game.Do("click FriendsSubMenu/Button");
            _game.Do("wait 2");

            _game.Do("click AppFriendItemCompositeCell#1/CellArr0/SendButton");
            // The second click on the same row must not send another gift.
            _game.Do("click AppFriendItemCompositeCell#1/CellArr0/SendButton");
            // opened again, the row's SEND follows the server's flags
            _game.Do("click LobbyFriendsSubMenu/CloseButton");
            _game.Do("click FriendsSubMenu/Button");
            _game.Do("wait 2");
            _game.Do("click AppFriendItemCompositeCell#1/CellArr0/SendButton");

            var gift = Assert.Single(blake.Gifts);
            Assert.Equal(FacebookStandIn.Me.Id, gift.Sender.Person.Id);
            Assert.Equal(_game.Server.GeneralConfig.GiftChips, gift.Gift.Chips);
            Assert.False(gift.Gift.IsRequest);
            // Over all three clicks, the third after reopening the window, there is one gift and
            // one SendGift operation.
            Assert.Single(_game.Server.Received, r => r.Code == OperationCode.SendGift);

            // false makes it a gift rather than a request; the lobby counter then shows 1.
            _game.Server.FriendSendsGift(blake.Person.Id, FacebookStandIn.Me.Id, false);
            _game.Do("wait 1");

            Assert.Contains("Count \"1\"", _game.Screen);
            Assert.Single(_game.Server.FindPlayer(FacebookStandIn.Me.Id).Gifts);
        }

        [Fact]
        public void SendAllSkipsTheFriendWhoHadAGiftAndAFriendAsksOnlyOnceBeforeTheCooldown()
        {
            _game.ConnectReturningPlayer();
            var me = _game.Server.FindPlayer(FacebookStandIn.Me.Id);
            // Blake received a gift an hour ago, so send-all gives him nothing even though his id
            // is among the three sent.
            me.GiftsSent["100000000000002"] = _game.Server.Now.AddHours(-1);
            _game.Do("click FriendsSubMenu/Button");
            _game.Do("wait 2");

            _game.Do("click SendGiftsAllButton");

            var message = (SendMultipleGiftsMessage)_game.Server.Received.Last(r => r.Code == OperationCode.SendMultipleGifts).Message;
            Assert.Equal(3, message.PersonIds.Length);
            // Gift counts per friend in id order: 0 for Blake and one each for the other two.
            Assert.Equal(new[] { 0, 1, 1 }, new[] { "100000000000002", "100000000000003", "100000000000004" }.Select(id => _game.Server.FindPlayer(id).Gifts.Count));

            _game.Server.FriendSendsGift("100000000000003", me.Person.Id, true);
            // A second request before the cooldown throws, while a plain gift right after is
            // accepted; the player's gifts keep the order sent.
            Assert.Throws<OperationException>(() => _game.Server.FriendSendsGift("100000000000003", me.Person.Id, true));
            _game.Server.FriendSendsGift("100000000000003", me.Person.Id, false);
            Assert.Equal(new[] { true, false }, me.Gifts.Select(g => g.Gift.IsRequest));
        }

        [Fact]
        public void FriendsPastTheFirstPageShowInTheirRows()
        {
            for (var i = 10; i < 22; i++)
            {
                // Twelve more friends, with ids ending 10 to 21 and all playing; together with the
                // three existing playing friends they make the 15 checked below.
                FacebookStandIn.Friends.Add(new FacebookStandIn.User("1000000000000" + i, "Friend " + i, string.Empty, true));
            }
            // Creates server players for the added Facebook friends before connecting, so they
            // appear as app friends.
            _game.Server.AddFacebookFriendPlayers();
            _game.ConnectReturningPlayer();

            _game.Do("click FriendsSubMenu/Button");
            var screen = FriendsWindow();

            // Keeps only the app friends' table, up to where the non-app table starts, so names
            // from that table are not counted.
            var appFriends = screen.Substring(screen.IndexOf("AppFriendsTable"), screen.IndexOf("NonAppFriendsTable") - screen.IndexOf("AppFriendsTable"));
            var shown = Regex.Matches(appFriends, "Name \"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
            var friends = FacebookStandIn.Friends.Where(f => f.PlaysGame).Select(f => f.Name).ToList();
            Assert.Equal(15, friends.Count);
            Assert.Equal(friends.Count, shown.Count);
            // Zip pairs each playing friend with the shown row in the same order; the full name
            // must start with the shown, possibly cut, text.
            Assert.All(friends.Zip(shown), row => Assert.StartsWith(row.Second, row.First));
        }

        // the friends window as the player sees it, the names' fading left out
        private string FriendsWindow()
        {
            _game.Do("wait 2");
            // Strips every opening and closing color tag so that faded, cut names read as plain
            // text prefixes.
            return Regex.Replace(_game.Screen, "</?color[^>]*>", string.Empty);
        }
    }
}
