using System;
using System.Linq;
using Facebook.Unity;
using PokerKO.Server;
using UnityEngine;

namespace PokerKO.Host
{
    // What the player's Facebook friends who play do, through the server stand-in: send the player a gift, ask for one,
    // challenge the player, ask to play again at the table, go away and come back.
    public static class FriendCommands
    {
        public static void Add(PokerServer server)
        {
            Player.AddCommand("friend-gift", name => FriendSendsGift(server, name, false));
            Player.AddCommand("friend-ask", name => FriendSendsGift(server, name, true));
            Player.AddCommand("friend-challenge", name => FriendChallenges(server, name));
            Player.AddCommand("friend-replay", name => FriendAsksToPlayAgain(server, name));
            Player.AddCommand("friend-away", name => FriendGoesAway(server, name));
        }

        private static string FriendSendsGift(PokerServer server, string name, bool isRequest)
        {
            return FriendDoes(name, friend =>
            {
                var gift = server.FriendSendsGift(friend.Id, AppModel.Instance.ActivePlayerId, isRequest);
                return isRequest ? "asks you for a gift" : "sent you " + gift.Gift.Chips + " chips";
            });
        }

        // a challenge to a match without a stake, as the game's own challenges are
        private static string FriendChallenges(PokerServer server, string name)
        {
            return FriendDoes(name, friend =>
            {
                server.FriendChallenges(friend.Id, AppModel.Instance.ActivePlayerId, 0);
                return "challenges you";
            });
        }

        private static string FriendAsksToPlayAgain(PokerServer server, string name)
        {
            return FriendDoes(name, friend =>
            {
                server.AsksToPlayAgain(friend.Id);
                return "asks you to play again";
            });
        }

        // away, the friend is offline to the server; again, back online
        private static string FriendGoesAway(PokerServer server, string name)
        {
            return FriendDoes(name, friend =>
            {
                var player = server.FindPlayer(friend.Id);
                player.IsAway = !player.IsAway;
                return player.IsAway ? "is away" : "is back online";
            });
        }

        // name: the friend's name or first name, as Facebook has it; what the friend did, or why the server refused it
        private static string FriendDoes(string name, Func<FacebookStandIn.User, string> action)
        {
            var friend = FacebookStandIn.Friends.FirstOrDefault(f => f.PlaysGame
                && (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(f.FirstName, name, StringComparison.OrdinalIgnoreCase)));
            if (friend == null)
            {
                return "friends who play: " + string.Join(", ", FacebookStandIn.Friends.Where(f => f.PlaysGame).Select(f => f.FirstName));
            }

            try
            {
                return friend.Name + " " + action(friend);
            }
            catch (OperationException e)
            {
                return friend.Name + ": " + e.Message;
            }
        }
    }
}
