/*
 * A domain object carrying a challenge's date and buy-in.
 */
using System;

namespace PokerKO.Domain
{
	public sealed class GameChallenge : DomainObject
	{
		[Field (0x04)]
		public DateTime Date;

		[Field (0x05)]
		public int BuyIn;

		public GameChallenge ()
		{
		}
	}
}
