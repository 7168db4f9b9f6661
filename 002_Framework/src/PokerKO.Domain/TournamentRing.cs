/*
 * A player's ring for one game type. The type-only constructor starts level, progress, victories
 * and participations at zero.
 */
namespace PokerKO.Domain
{
	public sealed class TournamentRing : TransferObject
	{
		[Field (0x00)]
		public GameType Type;

		[Field (0x01)]
		public int Level;

		[Field (0x02)]
		public int Progress;

		[Field (0x03)]
		public int Victories;

		[Field (0x04)]
		public int Participations;

		public TournamentRing ()
		{
		}

		public TournamentRing (GameType type)
		{
			Type = type;
		}
	}
}
