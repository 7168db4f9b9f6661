/*
 * Composite cell type for the challengeable-friend table, adding nothing to CompositeCell.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.ChallengeableFriendItem
{
    public sealed class ChallengeableFriendItemCompositeCell : CompositeCell
    {
        #region Constructors
        #endregion
    }
}
