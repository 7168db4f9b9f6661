/*
 * Sale labels for a shop item; None is the default value.
 */
namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public enum SpecialSaleType
    {
        None,
        MostPopular,
        BestValue,
        SpecialOffer
    }
}
