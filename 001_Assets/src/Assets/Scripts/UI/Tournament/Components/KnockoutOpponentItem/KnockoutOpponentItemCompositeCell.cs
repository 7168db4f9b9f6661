/*
 * Cell type that the result window passes to the knockout-opponents table model.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Tournament.Components.KnockoutOpponentItem
{
    public sealed class KnockoutOpponentItemCompositeCell : CompositeCell
    {
    }
}
