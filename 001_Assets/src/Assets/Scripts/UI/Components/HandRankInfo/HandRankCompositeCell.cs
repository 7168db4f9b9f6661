/*
 * A CompositeCell subtype for the hand ranks table that adds nothing.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Components.HandRankInfo
{
    public sealed class HandRankCompositeCell : CompositeCell
    {
    }
}
