/*
 * Declares a composite cell type for non-app friends with no members of its own.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.NonAppFriendItem
{
    public sealed class NonAppFriendItemCompositeCell : CompositeCell
	{


	}
}
