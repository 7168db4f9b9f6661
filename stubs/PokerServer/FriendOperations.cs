// Stand-in for the game's server: the players' Facebook friends who play (UpdateFriends, LoadFriends) and the gifts
// they send one another (SendGift, SendMultipleGifts), kept per receiver with each pair's cooldown.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Facebook.Unity;
using Net.Messages.UpdateFriends;
using PokerKO.Configs;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Gifts;
using PokerKO.Net.Messages.LoadFriends;
using PokerKO.Net.Messages.Login;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        // the record each Facebook friend who plays has here, in turn: level, wins, losses, perfect wins, perfect losses
        private static readonly int[][] kFriendRecords =
        {
            new[] { 7, 41, 30, 6, 4 },
            new[] { 12, 96, 58, 17, 9 },
            new[] { 3, 8, 11, 1, 2 }
        };

        private readonly GeneralConfig _generalConfig = new GeneralConfig();
        private int _lastGiftId;

        // the gifts' chips and the time between two gifts (or two requests) from one player to another
        public GeneralConfig GeneralConfig
        {
            get { return _generalConfig; }
        }

        private void AddFriendOperations()
        {
            _handlers[OperationCode.UpdateFriends] = UpdateFriends;
            _handlers[OperationCode.LoadFriends] = LoadFriends;
            _handlers[OperationCode.SendGift] = SendGift;
            _handlers[OperationCode.SendMultipleGifts] = SendMultipleGifts;
            AddFacebookFriendPlayers();
        }

        #region Control (host and tests)

        // What a friend does: sends the player a gift of chips, or asks the player for one (isRequest), refused as the
        // game's SendGift is (an unknown player, or again before the cooldown).
        public ServerGift FriendSendsGift(string friendId, string playerId, bool isRequest)
        {
            return Gift(FindKnownPlayer(friendId), FindPlayer(playerId), isRequest);
        }

        // The Facebook stand-in's friends who play have played here: those who are no players yet become players,
        // named from Facebook, with records of their own.
        public void AddFacebookFriendPlayers()
        {
            var friends = FacebookStandIn.Friends.Where(friend => friend.PlaysGame).ToList();
            for (var i = 0; i < friends.Count; i++)
            {
                if (FindPlayer(friends[i].Id) != null)
                {
                    continue;
                }
                var record = kFriendRecords[i % kFriendRecords.Length];
                var player = CreatePlayer(friends[i].Id, new LoginMessage { PlayerFacebookId = friends[i].Id, Email = friends[i].Email });
                player.IsServerPlayed = true;
                player.Person.Level = record[0];
                player.Person.Wins = record[1];
                player.Person.Losses = record[2];
                player.Person.PerfectWins = record[3];
                player.Person.PerfectLosses = record[4];
                _players.Add(friends[i].Id, player);
            }
        }

        #endregion

        private NetworkMessage UpdateFriends(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<UpdateFriendsMessage>(request);
            foreach (var friend in (message.RemovedFriends ?? new List<string>()).Select(FindPlayer).Where(friend => friend != null))
            {
                player.Friends.Remove(friend.Person.Id);
                friend.Friends.Remove(player.Person.Id);
            }
            foreach (var friend in (message.AddedFriends ?? new List<string>()).Select(FindPlayer).Where(friend => friend != null && friend != player))
            {
                player.Friends.Add(friend.Person.Id);
                friend.Friends.Add(player.Person.Id);
            }
            return new ResponseMessage(player.Friends.Count + " friends");
        }

        // the asked friends who play, in the order asked, with what the player may do with each of them
        private NetworkMessage LoadFriends(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var ids = Expect<LoadFriendsMessage>(request).FriendIds ?? new string[0];
            return new LoadFriendsResponseMessage
            {
                AppTransferableFriends = ids.Select(FindPlayer).Where(friend => friend != null)
                    .Select(friend => new TransferableFriend
                    {
                        Person = friend.Person,
                        CanReceiveGift = MayGift(player, friend, false),
                        CanSendGift = MayGift(player, friend, true)
                    })
                    .ToArray(),
                NonExistentUsers = ids.Where(id => FindPlayer(id) == null).ToArray()
            };
        }

        private NetworkMessage SendGift(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<SendGiftMessage>(request);
            Gift(player, FindPlayer(message.PersonId), message.IsRequest);
            return new ResponseMessage(message.IsRequest ? "gift asked" : "gift sent");
        }

        // the ids that may not have one now are skipped
        private NetworkMessage SendMultipleGifts(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<SendMultipleGiftsMessage>(request);
            var receivers = (message.PersonIds ?? new string[0]).Distinct().Select(FindPlayer)
                .Where(receiver => MayGift(player, receiver, message.IsRequest))
                .ToList();
            foreach (var receiver in receivers)
            {
                Gift(player, receiver, message.IsRequest);
            }
            return new ResponseMessage(receivers.Count + (message.IsRequest ? " gifts asked" : " gifts sent"));
        }

        // Sender may send the receiver a gift (or ask for one) when the receiver plays and the last one went before the cooldown.
        private bool MayGift(ServerPlayer sender, ServerPlayer receiver, bool isRequest)
        {
            DateTime last;
            return receiver != null && receiver != sender
                && (!(isRequest ? sender.GiftRequestsSent : sender.GiftsSent).TryGetValue(receiver.Person.Id, out last)
                    || Now >= last + _generalConfig.GiftCooldown);
        }

        // puts the gift in the receiver's inbox and tells the receiver, if online, how many gifts wait there
        private ServerGift Gift(ServerPlayer sender, ServerPlayer receiver, bool isRequest)
        {
            if (!MayGift(sender, receiver, isRequest))
            {
                throw new OperationException((short)ErrorCode.AccessDenied, receiver == null ? "no such player" : "not again before the cooldown");
            }
            (isRequest ? sender.GiftRequestsSent : sender.GiftsSent)[receiver.Person.Id] = Now;
            var gift = new ServerGift(new Gift
            {
                Id = (++_lastGiftId).ToString(),
                IsRequest = isRequest,
                Chips = isRequest ? 0 : _generalConfig.GiftChips
            }, sender);
            receiver.Gifts.Add(gift);
            SendEvent(receiver, EventCode.GiftReceived, new GiftReceivedMessage(receiver.Gifts.Count));
            return gift;
        }
    }

    // the server's general settings (the game's IGeneralConfig)
    public sealed class GeneralConfig : IGeneralConfig
    {
        public GeneralConfig()
        {
            GiftChips = 1000;
            GiftCooldown = TimeSpan.FromDays(1);
        }

        public int GiftChips { get; set; }

        public TimeSpan GiftCooldown { get; set; }
    }

    // a gift of chips, or a request for one, in the receiver's inbox
    public sealed class ServerGift
    {
        public ServerGift(Gift gift, ServerPlayer sender)
        {
            Gift = gift;
            Sender = sender;
        }

        // as the game's messages carry it: Id, IsRequest, Chips
        public Gift Gift { get; private set; }

        public ServerPlayer Sender { get; private set; }
    }
}
