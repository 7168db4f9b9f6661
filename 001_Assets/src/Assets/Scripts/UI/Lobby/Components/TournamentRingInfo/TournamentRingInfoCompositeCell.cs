/*
 * Ring-specific CompositeCell subclass with only a parameterless constructor and no added
 * behavior.
 */
using PokerKO.UI.Components.Table;

namespace PokerKO.UI.Lobby.Components.TournamentRingInfo
{
	public sealed class TournamentRingInfoCompositeCell : CompositeCell
	{
		#region Constructors

		public TournamentRingInfoCompositeCell()
		{
		}
		#endregion
	}
}
