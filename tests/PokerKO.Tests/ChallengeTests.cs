/*
 * Drives the game through GameRun as a Facebook-connected returning player. It checks challenges
 * between friends two ways: by the screen text, and by what the PokerServer received or recorded.
 * Each test first calls Connect, which sets _me. AtTableWith then polls that player's match on the
 * server and checks the opponent is the expected friend. Incoming challenges and replay requests
 * are started on the server side with FriendChallenges and AsksToPlayAgain, then answered with the
 * window's buttons.
 */
using System;
using System.Linq;
using Facebook.Unity;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.LoadChallengeableFriends;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.Net.Messages.SendGameChallenge;
using PokerKO.Server;
using Xunit;
using Match = PokerKO.Server.Match;

namespace PokerKO.Tests
{
    // Play with friends: the player challenges a friend, a friend challenges the player (accepted, declined, or the
    // friend gone meanwhile), and the request to play again at a friend's table. The friends are players the server plays for.
    public class ChallengeTests : IDisposable
    {
        /// <summary>
        /// Friend ids as the server knows them. kBlake is shown on screen as "Blake Carter"; kCasey
        /// is the friend who is set away or declined.
        /// </summary>
        private const string kBlake = "100000000000002";
        private const string kCasey = "100000000000003";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GameRun with a
        /// fresh server and data folder, which Dispose clears.
        /// </summary>
        private readonly GameRun _game = new GameRun();
        /// <summary>
        /// Set by Connect and null before it, so every test calls Connect first.
        /// </summary>
        private ServerPlayer _me;

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void ChallengedOnlineFriendAcceptsAndBothSitAtTheTable()
        {
            Connect();
            // Setting Casey away leaves two of the three friends online, which the indicator count
            // below relies on.
            _game.Server.FindPlayer(kCasey).IsAway = true;
            _game.Do("click PlayWithFriendsSubMenu/Button");
            _game.Do("wait 2");
            // Reads the latest LoadChallengeableFriends request, so the reopen later in the test
            // is checked separately.
            var load = (LoadChallengeableFriendsMessage)_game.Server.Received.Last(r => r.Code == OperationCode.LoadChallengeableFriends).Message;
            Assert.Equal(3, load.FriendIds.Length);
            // online first
            Assert.Equal(2, _game.Screen.Split("OnlineIndicator").Length - 1);
            // a search typed before the window closed leaves no filter when it opens again
            _game.Do("type SearchInputField Blake");
            _game.Do("click LobbyPlayWithFriendsSubMenu/CloseButton");
            _game.Do("click PlayWithFriendsSubMenu/Button");
            _game.Do("wait 2");
            // The reopened window's request carries an empty Filter even though "Blake" was typed
            // before closing.
            Assert.Equal("", ((LoadChallengeableFriendsMessage)_game.Server.Received.Last(r => r.Code == OperationCode.LoadChallengeableFriends).Message).Filter);
            Assert.Equal(2, _game.Screen.Split("OnlineIndicator").Length - 1);

            // The toggle on row #1 selects Blake; the next asserts show that the single challenge
            // goes to kBlake.
            _game.Do("click ChallengeableFriendItemCompositeCell#1/CellArr0/Toggle");
            _game.Do("click ChallengeButton");

            var challenge = ((SendGameChallengeMessage)_game.Server.Received.Last(r => r.Code == OperationCode.SendGameChallenge).Message).Challenges.Single();
            Assert.Equal(kBlake, challenge.PlayerId);
            var match = AtTableWith(kBlake);
            // This challenge table is played for a buy-in of 0.
            Assert.Equal(0, match.BuyIn);
            // Once Blake has accepted and the match has started, his challenge list is empty.
            Assert.Empty(_game.Server.FindPlayer(kBlake).Challenges);
        }

        [Fact]
        public void FriendsChallengeShowsTheIncomingWindowAndAcceptingItLeadsToTheTable()
        {
            Connect();

            // The server creates Blake's challenge to the player; the returned object's
            // Challenge.Id is what the accept must carry.
            var challenge = _game.Server.FriendChallenges(kBlake, _me.Person.Id, 0);
            _game.Do("wait 1");
            var screen = _game.Screen;
            Assert.Contains("IncomingChallengeNotificationWindow", screen);
            Assert.Contains("Name \"Blake Carter\"", screen);
            Assert.Contains("Count \"1\"", screen);

            _game.Do("click ConfirmButton");

            // The accept goes out as AcceptGameChallenge, but its message is a
            // RemoveGameChallengeMessage that names the challenge by id.
            Assert.Equal(challenge.Challenge.Id, ((RemoveGameChallengeMessage)_game.Server.Received.Last(r => r.Code == OperationCode.AcceptGameChallenge).Message).ChallengeId);
            AtTableWith(kBlake);
            Assert.Empty(_me.Challenges);
        }

        [Fact]
        public void DeclinedChallengeLeavesTheInboxAFriendGoneMeanwhileIsBusyAndOneWhileAwayWaits()
        {
            Connect();
            var challenge = _game.Server.FriendChallenges(kCasey, _me.Person.Id, 0);
            _game.Do("wait 1");

            // Cancel on the incoming window declines; the Decline operation carries the challenge
            // id.
            _game.Do("click CancelButton");

            Assert.Equal(challenge.Challenge.Id, ((RemoveGameChallengeMessage)_game.Server.Received.Last(r => r.Code == OperationCode.Decline).Message).ChallengeId);
            Assert.Empty(_me.Challenges);
            Assert.DoesNotContain("IncomingChallengeNotificationWindow", _game.Screen);

            _game.Server.FriendChallenges(kBlake, _me.Person.Id, 0);
            _game.Do("wait 1");
            // Blake turns away after sending but before the player confirms, so accepting yields
            // the busy notice, no match, and the challenge removed.
            _game.Server.FindPlayer(kBlake).IsAway = true;
            _game.Do("click ConfirmButton");
            _game.Do("wait 1");

            Assert.Contains("Opponent is busy", _game.Screen);
            Assert.Null(_me.Match);
            Assert.Empty(_me.Challenges);

            // one sent while the player is away waits in the inbox: the next login counts it
            _game.Server.DropPlayer(_me.Person.Id);
            // With the player dropped from the server, Casey's challenge can only be held until
            // the next login.
            _game.Server.FriendChallenges(kCasey, _me.Person.Id, 0);
            // A daily bonus due a day ahead keeps the bonus window from covering the lobby counter
            // at this start.
            _me.NextDailyBonus = _game.Server.Now.AddDays(1);
            _game.Start(2f);
            Assert.Contains("Count \"1\"", _game.Screen);
        }

        [Fact]
        public void FriendsRequestToPlayAgainAcceptedMakesASecondMatchAtTheSameStake()
        {
            Connect();
            _game.Server.FriendChallenges(kBlake, _me.Person.Id, 0);
            _game.Do("wait 1");
            _game.Do("click ConfirmButton");
            // First challenge match. Leaving it with the lobby button and confirming ends it, and
            // the table then offers PlayAgainButton.
            var first = AtTableWith(kBlake);
            _game.Do("click View/LobbyButton");
            _game.Do("click ConfirmButton");
            _game.WaitUntil(() => _game.Screen.Contains("PlayAgainButton"), 10);

            _game.Server.AsksToPlayAgain(kBlake);
            _game.Do("wait 1");
            Assert.Contains("IncomingReplayRequestWindow", _game.Screen);
            Assert.Contains("Wants to play again", _game.Screen);
            _game.Do("click ConfirmButton");

            var second = AtTableWith(kBlake);
            // A new Match object rather than the first one reused, yet with the same BuyIn.
            Assert.NotSame(first, second);
            Assert.Equal(first.BuyIn, second.BuyIn);
            // the table shows the wins between the two: the friend's one
            Assert.Contains("WinsAmount \"1\"", _game.Screen);
        }

        private void Connect()
        {
            _game.ConnectReturningPlayer();
            _me = _game.Server.FindPlayer(FacebookStandIn.Me.Id);
        }

        // the player sits with the friend at a challenge's table, the deal done
        private Match AtTableWith(string friendId)
        {
            // Waits past the Created phase so the deal is done before the opponent and name are
            // read; an ended match does not count. GameRun polls 5 times per second, so 10 gives
            // 50 steps of 0.2 s.
            _game.WaitUntil(() => _me.Match != null && !_me.Match.IsOver && _me.Match.Phase != MatchPhase.Created, 10);
            var match = _me.Match;
            Assert.Equal(GameType.Challenge, match.Info.Type);
            // SideOf(_me) gives the player's side and Other gives the opposite side, whose player
            // must be the given friend.
            Assert.Equal(friendId, match.Other(match.SideOf(_me)).Player.Person.Id);
            Assert.Contains("Name \"" + match.Other(match.SideOf(_me)).Player.Person.Name + "\"", _game.Screen);
            return match;
        }
    }
}
