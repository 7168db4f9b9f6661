/*
 * Message naming a hand and a card by index; the constructor copies both as given, with no range
 * check.
 */
namespace PokerKO.Net.Messages.Joker
{
	public sealed class JokerMessage : NetworkMessage
	{
		[Field (0x00)]
		public int HandIndex;

		[Field (0x01)]
		public int CardIndex;

		public JokerMessage ()
		{
		}

		public JokerMessage (int handIndex, int cardIndex)
		{
			HandIndex = handIndex;
			CardIndex = cardIndex;
		}
	}
}
