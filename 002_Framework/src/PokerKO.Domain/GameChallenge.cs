using System;

namespace PokerKO.Domain
{
	public sealed class GameChallenge : DomainObject
	{
		[Field (0x04)]
		public DateTime Date;

		public GameChallenge ()
		{
		}
	}
}
