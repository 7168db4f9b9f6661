/*
 * Composite cell type for the avatar table, adding nothing to CompositeCell.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.AvatarItem
{
    public sealed class AvatarItemCompositeCell : CompositeCell
    {
        #region Constructors
        #endregion
    }
}
