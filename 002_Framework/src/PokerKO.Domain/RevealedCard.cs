/*
 * Pairs a card with a hand index and a card index as transfer fields 0x00 to 0x02; the
 * parameterless constructor lets deserialization create an instance before its fields are filled.
 */
namespace PokerKO.Domain
{
	public sealed class RevealedCard : TransferObject
	{
		[Field (0x00)]
		public readonly int HandIndex;
	
		[Field (0x01)]
		public readonly int CardIndex;

		[Field (0x02)]
		public readonly Card Card;

		public RevealedCard (Card card, int handIndex, int cardIndex)
		{
			HandIndex = handIndex;
			CardIndex = cardIndex;
			Card = card;
		}

		public RevealedCard ()
		{
		}
		
		public override string ToString ()
		{
			return string.Format ("[RevealedCard] HandIndex:{0} CardIndex:{1} Card:{2}", 
			                      HandIndex, CardIndex, Card);
		}
	}
}
