namespace PokerKO.Net.Messages.Turn
{
	public sealed class TurnWaitMessage : NetworkMessage
	{
		[Field (0x00)]
		public bool IsUserTurn;

		[Field (0x01)]
		public UpcomingStateType UpcomingStateType;

		// the bets the player may choose in a betting turn
		[Field (0x02)]
		public int[] BetModifiers;

		// unix time (seconds) when the turn ends
		[Field (0x03)]
		public double TurnEndTime;

		public TurnWaitMessage ()
		{
			BetModifiers = new int[0];
		}
	}
}
