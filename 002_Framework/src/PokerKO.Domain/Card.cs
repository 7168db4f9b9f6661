/*
 * A playing card sent as three indexed transfer fields, with a copy constructor, ordering by
 * number alone and equality by suit and number.
 */
namespace PokerKO.Domain
{
	public sealed class Card : TransferObject
	{
		public const int MAX_HANDS = 5;
		
		[Field (0x00)]
		public CardSuit Suit;

		[Field (0x01)]
		public CardNumber Number;
		
		[Field (0x02)]
		public bool IsOpen;
		
		public Card ()
		{
		}

		public Card (CardSuit suit, CardNumber number)
		{
			Suit = suit;
			Number = number;
		}

		public Card (Card other) : this (other.Suit, other.Number)
		{
			IsOpen = other.IsOpen;
		}

		/// <summary>
		/// Orders by the byte value of Number only, so two cards of different suits with the same
		/// number tie; a null argument returns 1, and a non-Card argument throws on the cast.
		/// </summary>
		public int CompareTo (object obj)
		{
			var other = (Card)obj;
			if (obj == null || (byte)Number > (byte)other.Number)
				return 1;
			else if ((byte)Number < (byte)other.Number)
				return -1;
			else
				return 0;
		}
	
		public bool IsEqualTo (Card other)
		{
			return Suit == other.Suit && Number == other.Number;
		}

		public override string ToString ()
		{
			return string.Format ("[Card] Suit:{0} Number:{1}", Suit, Number);
		}
	}
}
