/*
 * Store-specific CompositeCell subclass with only a parameterless constructor and no added
 * behavior.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public sealed class StoreItemCompositeCell : CompositeCell
    {
        #region Constructors

        public StoreItemCompositeCell()
        {
        }

        #endregion
    }
}
