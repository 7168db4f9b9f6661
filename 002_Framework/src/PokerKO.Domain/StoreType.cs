/*
 * Store kinds used by item lists and purchases: Unity = 0, Indonesian = 1, Chips = 2.
 */
namespace PokerKO.Domain
{
    public enum StoreType
    {
        Unity,
        Indonesian,
        Chips
    }
}
