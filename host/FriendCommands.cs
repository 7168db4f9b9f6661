using System;
using System.Linq;
using Facebook.Unity;
using PokerKO.Server;
using UnityEngine;

namespace PokerKO.Host
{
    // What the player's Facebook friends who play do, through the server stand-in: send the player a gift, ask for one.
    public static class FriendCommands
    {
        public static void Add(PokerServer server)
        {
            Player.AddCommand("friend-gift", name => FriendSendsGift(server, name, false));
            Player.AddCommand("friend-ask", name => FriendSendsGift(server, name, true));
        }

        // name: the friend's name or first name, as Facebook has it
        private static string FriendSendsGift(PokerServer server, string name, bool isRequest)
        {
            var friend = FacebookStandIn.Friends.FirstOrDefault(f => f.PlaysGame
                && (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(f.FirstName, name, StringComparison.OrdinalIgnoreCase)));
            if (friend == null)
            {
                return "friends who play: " + string.Join(", ", FacebookStandIn.Friends.Where(f => f.PlaysGame).Select(f => f.FirstName));
            }

            try
            {
                var gift = server.FriendSendsGift(friend.Id, AppModel.Instance.ActivePlayerId, isRequest);
                return string.Format("{0} {1}", friend.Name, isRequest ? "asks you for a gift" : "sent you " + gift.Gift.Chips + " chips");
            }
            catch (OperationException e)
            {
                return friend.Name + ": " + e.Message;
            }
        }
    }
}
