// Stand-in for the game's server: the daily bonus (the wheel) and the hourly bonus.
using System;
using ExitGames.Client.Photon;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.CollectDailyBonus;
using PokerKO.Net.Messages.CollectHourlyBonus;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        public const int kMaxConsecutiveDays = 5;
        // each friend and each consecutive day adds this part of the level's base prize
        public const int kDailyBonusShareDivisor = 10;
        // the consecutive days past which each day brings a joker (three on the fifth day)
        public const int kDaysWithoutJokers = 2;

        private static readonly TimeSpan kDailyBonusInterval = TimeSpan.FromDays(1);
        private static readonly TimeSpan kHourlyBonusInterval = TimeSpan.FromHours(1);

        private void AddBonusOperations()
        {
            _handlers[OperationCode.CollectDailyBonus] = CollectDailyBonus;
            _handlers[OperationCode.CollectHourlyBonus] = CollectHourlyBonus;
        }

        // the chips of each section of the wheel at this level, as the client labels them (DailyBonusWindowModel)
        private int[] DailyBonusSections(int level)
        {
            var levelPrize = _dailyBonusConfig.BasePrizeAmountByLevel[level];
            return Array.ConvertAll(_dailyBonusConfig.BaseNumberArray,
                baseNumber => (int)Math.Round((float)baseNumber / _dailyBonusConfig.BasePrizeAmountByLevel[1] * levelPrize));
        }

        private NetworkMessage CollectDailyBonus(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<CollectDailyBonusMessage>(request);
            if (Now < player.NextDailyBonus)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "daily bonus not due for " + SecondsUntil(player.NextDailyBonus) + " s");
            }

            // collected within a day of being due: the days run on, else they start again
            player.ConsecutiveDays = Now < player.NextDailyBonus + kDailyBonusInterval
                ? Math.Min(player.ConsecutiveDays + 1, kMaxConsecutiveDays)
                : 1;

            var person = player.Person;
            var share = _dailyBonusConfig.BasePrizeAmountByLevel[person.Level] / kDailyBonusShareDivisor;
            var sections = DailyBonusSections(person.Level);
            var roll = _random.Next(sections.Length);
            var response = new CollectDailyBonusResponseMessage
            {
                RouletteRollIndex = roll,
                RouletteRollChips = sections[roll],
                FriendsCount = message.FriendsCount,
                FriendsChips = message.FriendsCount * share,
                ConsecutiveDaysCount = player.ConsecutiveDays,
                ConsecutiveDaysChips = player.ConsecutiveDays * share,
                Jokers = Math.Max(0, player.ConsecutiveDays - kDaysWithoutJokers)
            };
            response.TotalChips = response.RouletteRollChips + response.FriendsChips + response.ConsecutiveDaysChips;

            person.Chips += response.TotalChips;
            person.Jokers += response.Jokers;
            player.NextDailyBonus = Now + kDailyBonusInterval;
            return response;
        }

        // 0 chips when not due (the client takes it as a failure)
        private NetworkMessage CollectHourlyBonus(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var response = new CollectHourlyBonusResponseMessage();
            if (Now >= player.NextHourlyBonus)
            {
                response.ChipsAmount = _hourlyBonusConfig.BasePrizeAmountByLevel[player.Person.Level];
                player.Person.Chips += response.ChipsAmount;
                player.NextHourlyBonus = Now + kHourlyBonusInterval;
            }
            return response;
        }
    }
}
