using System;

namespace PokerKO.Domain
{
	public sealed class GameChallenge : DomainObject
	{
		[Field (0x01)]
		public string SenderId;

		[Field (0x02)]
		public string ReceiverId;

		[Field (0x03)]
		public int BuyIn;

		[Field (0x04)]
		public DateTime Date;

		public GameChallenge ()
		{
			Date = DateTime.UtcNow;
		}
	}
}
