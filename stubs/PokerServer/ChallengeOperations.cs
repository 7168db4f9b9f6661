// Stand-in for the game's server: challenges between friends. The friends one may challenge (LoadChallengeableFriends),
// the challenges (SendGameChallenge) kept in the receiver's inbox until accepted (AcceptGameChallenge) or declined
// (Decline), and a friend's asking to play again at the table. A friend the server plays for accepts when both are free.
using System;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.AcceptGameChallenge;
using PokerKO.Net.Messages.LoadChallengeableFriends;
using PokerKO.Net.Messages.LoadGameChallenges;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.Net.Messages.SendGameChallenge;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        private int _lastChallengeId;

        private void AddChallengeOperations()
        {
            _handlers[OperationCode.LoadChallengeableFriends] = LoadChallengeableFriends;
            _handlers[OperationCode.SendGameChallenge] = SendGameChallenge;
            _handlers[OperationCode.AcceptGameChallenge] = AcceptGameChallenge;
            _handlers[OperationCode.Decline] = DeclineGameChallenge;
        }

        #region Control (host and tests)

        // What a friend does: challenges the player to a match at this stake (0: none), refused as the game's
        // SendGameChallenge is (an unknown player, a stake the friend can't pay).
        public ServerChallenge FriendChallenges(string friendId, string playerId, int buyIn)
        {
            return Challenge(FindKnownPlayer(friendId), FindPlayer(playerId), buyIn);
        }

        // The player the server plays for asks his opponent at their finished match to play again.
        public void AsksToPlayAgain(string playerId)
        {
            var player = FindPlayer(playerId);
            if (player == null || !player.IsServerPlayed || player.Match == null)
            {
                throw new OperationException(PokerReturnCode.InvalidGameId, "no one the server plays for at a table: " + playerId);
            }
            PlayAgain(player, player.Match);
        }

        #endregion

        // the asked friends who play and whose names hold the filter, with their online state and level
        private NetworkMessage LoadChallengeableFriends(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<LoadChallengeableFriendsMessage>(request);
            var ids = message.FriendIds ?? new string[0];
            var filter = message.Filter ?? string.Empty;
            return new LoadChallengeableFriendsResponseMessage
            {
                ChallengeableFriends = ids.Select(FindPlayer)
                    .Where(friend => friend != null && friend != player && friend.Person.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(friend => new ChallengeableFriend
                    {
                        ID = friend.Person.Id,
                        Name = friend.Person.Name,
                        AvatarType = friend.Person.Avatar,
                        IsOnline = friend.IsOnline,
                        Level = friend.Person.Level
                    })
                    .ToArray(),
                NonExistentUsers = ids.Where(id => FindPlayer(id) == null).ToArray()
            };
        }

        private NetworkMessage SendGameChallenge(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var challenges = Expect<SendGameChallengeMessage>(request).Challenges ?? new ChallengeData[0];
            foreach (var data in challenges)
            {
                Challenge(player, FindPlayer(data.PlayerId), data.BuyIn);
            }
            return new ResponseMessage(challenges.Length + " challenges sent");
        }

        // the player accepts a challenge from his inbox: a match when the challenger is online and free
        private NetworkMessage AcceptGameChallenge(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var challenge = RemoveChallenge(player, Expect<RemoveGameChallengeMessage>(request).ChallengeId);
            var success = challenge != null && MayPlay(challenge.Sender, player, challenge.Challenge.BuyIn);
            if (success)
            {
                PlayChallenge(challenge.Sender, player, challenge.Challenge.BuyIn);
            }
            return new AcceptGameChallengeResponseMessage { Success = success };
        }

        // the challenge leaves the inbox and the challenger, if online, hears of it
        private NetworkMessage DeclineGameChallenge(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<RemoveGameChallengeMessage>(request);
            var challenge = RemoveChallenge(player, message.ChallengeId);
            if (challenge == null)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no challenge " + message.ChallengeId);
            }
            SendEvent(challenge.Sender, EventCode.Decline, new RemoveGameChallengeMessage(challenge.Challenge.Id));
            return new ResponseMessage("challenge declined");
        }

        // Puts the challenge in the receiver's inbox. A client, if online, is told of it with the inbox's count; a
        // friend the server plays for accepts it when both are free.
        private ServerChallenge Challenge(ServerPlayer sender, ServerPlayer receiver, int buyIn)
        {
            if (receiver == null || receiver == sender)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "no such player");
            }
            if (buyIn < 0 || buyIn > sender.Person.Chips)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no stake of " + buyIn + " for this player");
            }
            // a challenge back (the inbox's accept) answers the receiver's challenges to the sender
            sender.Challenges.RemoveAll(each => each.Sender == receiver);
            var challenge = new ServerChallenge(new GameChallenge { Id = (++_lastChallengeId).ToString(), Date = Now, BuyIn = buyIn }, sender);
            receiver.Challenges.Add(challenge);
            if (receiver.IsServerPlayed && MayPlay(sender, receiver, buyIn))
            {
                PlayChallenge(sender, receiver, buyIn);
            }
            else
            {
                SendEvent(receiver, EventCode.Challenge, new LoadGameChallengesResponseMessage
                {
                    Challenges = new[] { ChallengeInfo(challenge) },
                    TotalCount = receiver.Challenges.Count
                });
            }
            return challenge;
        }

        // the challenge as the game's messages carry it, with its sender
        private static GameChallengeInfo ChallengeInfo(ServerChallenge challenge)
        {
            return new GameChallengeInfo { GameChallenge = challenge.Challenge, Sender = challenge.Sender.Person, IsOnline = challenge.Sender.IsOnline };
        }

        private static ServerChallenge RemoveChallenge(ServerPlayer receiver, string challengeId)
        {
            var challenge = receiver.Challenges.FirstOrDefault(each => each.Challenge.Id == challengeId);
            receiver.Challenges.Remove(challenge);
            return challenge;
        }

        private static bool MayPlay(ServerPlayer challenger, ServerPlayer receiver, int buyIn)
        {
            return challenger.IsFree && receiver.IsFree && challenger.Person.Chips >= buyIn && receiver.Person.Chips >= buyIn;
        }

        // a match between the two (the challenges between them answered by it), either side first
        private void PlayChallenge(ServerPlayer challenger, ServerPlayer receiver, int buyIn)
        {
            challenger.Challenges.RemoveAll(each => each.Sender == receiver);
            receiver.Challenges.RemoveAll(each => each.Sender == challenger);
            var sides = new[] { challenger, receiver }.OrderBy(side => _random.Next()).ToArray();
            StartMatch(GameType.Challenge, buyIn, kQuickPlayClosedRows, sides[0], sides[1]);
        }
    }

    // a challenge in the receiver's inbox
    public sealed class ServerChallenge
    {
        public ServerChallenge(GameChallenge challenge, ServerPlayer sender)
        {
            Challenge = challenge;
            Sender = sender;
        }

        // as the game's messages carry it: Id, Date, BuyIn
        public GameChallenge Challenge { get; private set; }

        public ServerPlayer Sender { get; private set; }
    }
}
