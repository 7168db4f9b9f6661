/*
 * Composite cell type for the app-friend table, adding nothing to CompositeCell.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.AppFriendItem
{
    public sealed class AppFriendItemCompositeCell : CompositeCell
    {
        #region Constructors
        #endregion
    }
}
