/*
 * Game setup for transfer: the game type, the id of the player who moves first, and an int array
 * sent as a byte-keyed map.
 */
using System;

namespace PokerKO.Domain
{
	public sealed class GameInfo : DomainObject
	{
		[Field (0x01)]
		public GameType Type;

		[Field (0x02)]
		public string FirstTurnPlayerId;

		[Field (0x03)]
		public int[] ClosedRowsIndexArray;
		
		public GameInfo ()
		{
		}
	}
}
