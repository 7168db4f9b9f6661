/*
 * A join request carrying a buy-in, answered by a response holding a person id; both use index
 * 0x00, clear of the base message indices 0xFD to 0xFF.
 */
namespace PokerKO.Net.Messages.JoinGame
{
	public sealed class JoinGameMessage : NetworkMessage
	{
		[Field (0x00)]
		public int BuyIn;
		
		public JoinGameMessage ()
		{
		}

		public JoinGameMessage (int buyIn)
		{
			BuyIn = buyIn;
		}
	}
	
	public sealed class JoinGameResponseMessage : ResponseMessage
	{
		[Field (0x00)]
		public string PersonId;
		
		public JoinGameResponseMessage ()
		{
		}

		public JoinGameResponseMessage (string personId)
		{
			PersonId = personId;
		}
	}
}
