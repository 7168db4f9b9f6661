/*
 * Supplies the GiftChips amount and a GiftCooldown time span.
 */
using System;

namespace PokerKO.Configs
{
    public interface IGeneralConfig
    {
        int GiftChips { get; }

        TimeSpan GiftCooldown { get; }
    }
}
