/*
 * Holds one tournament ring per game type; FindRing returns the first matching ring, or null.
 */
using System.Linq;

namespace PokerKO.Domain
{
	public sealed class PersonProfile : DomainObject
	{
		[Field (0x01)]
		public TournamentRing[] Rings;

		public PersonProfile ()
		{
			Rings = new TournamentRing[0];
		}

		public TournamentRing FindRing (GameType type)
		{
			return Rings == null ? null : Rings.FirstOrDefault (r => r.Type == type);
		}
	}
}
