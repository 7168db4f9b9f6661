// Stand-in for the game's server: the player's inbox. The gifts and gift requests friends sent (GetGifts), a gift
// collected or a request answered with a gift (ProcessGift), and the challenges waiting (LoadGameChallenges), page by page.
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Gifts;
using PokerKO.Net.Messages.LoadGameChallenges;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        private void AddInboxOperations()
        {
            _handlers[OperationCode.GetGifts] = GetGifts;
            _handlers[OperationCode.ProcessGift] = ProcessGift;
            _handlers[OperationCode.LoadGameChallenges] = LoadGameChallenges;
        }

        // the page of the player's gifts and requests, oldest first, each with its sender
        private NetworkMessage GetGifts(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<GetGiftsMessage>(request);
            var page = player.Gifts.Skip(message.Skip).Take(message.Limit)
                .Select(gift => new GiftVO(gift.Gift, gift.Sender.Person))
                .ToArray();
            return new GetGiftsResponseMessage(player.Gifts.Count, page);
        }

        // A gift's chips go to the player's wallet; a request is answered with a gift to the one who asked (none when
        // the player sent him one within the cooldown). Either leaves the inbox.
        private NetworkMessage ProcessGift(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var giftId = Expect<ProcessGiftMessage>(request).GiftId;
            var gift = player.Gifts.FirstOrDefault(each => each.Gift.Id == giftId);
            if (gift == null)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no gift " + giftId);
            }
            player.Gifts.Remove(gift);
            if (!gift.Gift.IsRequest)
            {
                player.Person.Chips += gift.Gift.Chips;
            }
            else if (MayGift(player, gift.Sender, false))
            {
                Gift(player, gift.Sender, false);
            }
            return new ProcessGiftResponseMessage(gift.Gift.Chips, player.Person.Chips);
        }

        // the page of the challenges waiting for the player, oldest first, each with its sender's online state
        private NetworkMessage LoadGameChallenges(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<LoadGameChallengesMessage>(request);
            return new LoadGameChallengesResponseMessage
            {
                Challenges = player.Challenges.Skip(message.Skip).Take(message.Limit).Select(ChallengeInfo).ToArray(),
                TotalCount = player.Challenges.Count
            };
        }
    }
}
