/*
 * Draws cards without replacement from a private copy of the given cards. Each card is picked
 * uniformly with the injected Random and then removed, so it cannot be drawn again.
 */
using SyroLio.Core;
using System;
using System.Collections.Generic;

namespace PokerKO.Domain
{
	[Serializable]
	public sealed class Deck : Observable
	{
		private readonly List<Card> _cards;
		private readonly Random _randomGenerator;

		public Deck(IEnumerable<Card> cards, Random randomGenerator) 
		{
			_cards = new List<Card>(cards);
			_randomGenerator = randomGenerator;
		}

		public int RemainingCardsQuantity
		{
			get { return _cards.Count; }
		}

		public Card GetCard()
		{
			return GetCards(1)[0];
		}

		/// <summary>
		/// Next(0, Count) excludes its upper bound, so from 52 cards the first pick is an index
		/// from 0 to 51 and the second from 0 to 50. Asking for more cards than remain logs an
		/// exception and returns null.
		/// </summary>
		public Card[] GetCards(int quantity)
		{
			if (quantity > _cards.Count)
			{
				MonoLog.LogException(MonoLogChannel.Exceptions, new System.Exception("DeckSizeExceeded"), "Trying to get more cards from deck than total deck size");
				return null;
			}

			Card[] cardArray = new Card[quantity];

			for (int i = 0; i < quantity; i++)
			{
				int randomIndex = _randomGenerator.Next(0, _cards.Count);
				cardArray[i] = _cards[randomIndex];
				_cards.RemoveAt(randomIndex);
			}

			return cardArray;
		}
	}
}
