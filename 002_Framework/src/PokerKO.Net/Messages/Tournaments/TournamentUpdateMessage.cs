/*
 * Message carrying one Tournament, null until assigned.
 */
using PokerKO.Domain;

namespace PokerKO.Net.Messages.Tournaments
{
	public sealed class TournamentUpdateMessage : NetworkMessage
	{
		[Field (0x00)]
		public Tournament Tournament;

		public TournamentUpdateMessage ()
		{
		}
	}
}
