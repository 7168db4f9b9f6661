/*
 * Evaluates a poker hand from a list of cards and orders hands against each other. The list
 * constructor sorts the cards by number, highest first. It then tests for a straight, a flush,
 * repeated numbers and finally high card, in that order. The matching Set*Rank helper fills Type,
 * RankCard and Kickers, and CompareTo later reads them: first Type, then RankCard, then either the
 * two-pair search or the kickers in order. GetSortedCards and GetPairedCards return views of the
 * same Cards list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PokerKO.Domain
{
	public sealed class HandRank : DomainObject, IComparable
	{
		public HandRankType Type;
		public Card RankCard;
		/// <summary>
		/// Sorted by number, highest first, at the end of the list constructor. For straights they
		/// hold only RankCard, for flush and high card all cards, and for pair hands the cards
		/// outside RankCard's number group.
		/// </summary>
		public List<Card> Kickers;
		public List<Card> Cards;

		/// <summary>
		/// The list constructor runs this first, so the Set*Rank helpers can AddRange onto an
		/// existing Kickers list.
		/// </summary>
		public HandRank()
		{
			Type = HandRankType.HighCard;
			RankCard = new Card();
			Kickers = new List<Card>();
			Cards = new List<Card>();
		}

		public HandRank(List<Card> cards) : this()
		{
			// All is also true for an empty list, so empty input, or input made only of Two of
			// Clubs, keeps the HighCard defaults with an empty Cards list.
			if (cards.All(c => c.Suit == CardSuit.Clubs && c.Number == CardNumber.Two)) return;
			Cards = cards.OrderByDescending(c => (int)c.Number).ToList();
			// Straight is tested before flush so that straight and royal flushes go through
			// SetStraightRank, which runs the flush test itself.
			if (IsStraight(Cards))
			{
				SetStraightRank(Cards);
			}
			else if (IsFlush(Cards))
			{
				SetFlushRank(Cards);
			}
			else if (HasPairs(Cards))
			{
				SetPairsRank(Cards);
			}
			else
			{
				SetHighCardRank(Cards);
			}
			Kickers = Kickers.OrderByDescending(k => (int)k.Number).ToList();
		}

		public bool IsHighRank(HandRankType firstHighRank)
		{
			// Relies on the integer order of HandRankType values, so rank types declared later
			// count as higher.
			return (int)Type >= (int)firstHighRank;
		}

		public int CompareTo(object obj)
		{
			var h2 = obj as HandRank;

			// Returns 1 when this hand ranks higher and -1 when it ranks lower.
			if ((int)Type > (int)h2.Type) return 1;
			else if ((int)Type < (int)h2.Type) return -1;
			else if (RankCard.CompareTo(h2.RankCard) == 1) return 1;
			else if (RankCard.CompareTo(h2.RankCard) == -1) return -1;
			else
			{
				switch (Type)
				{
					case HandRankType.TwoPairs:
						{
							Card firstMax = null;
							Card secondMax = null;

							// Because i rises and each later match overwrites the earlier one,
							// firstMax and secondMax end as the highest number other than
							// RankCard's that appears at least twice in each hand.
							for (int i = 0; i < Enum.GetNames(typeof(CardNumber)).Length; ++i)
							{
								if (Cards.Count(c => (int)c.Number == i && c.Number != RankCard.Number) > 1)
								{
									firstMax = Cards.FirstOrDefault(c => (int)c.Number == i);
								}
								if (h2.Cards.Count(c => (int)c.Number == i && c.Number != h2.RankCard.Number) > 1)
								{
									secondMax = h2.Cards.FirstOrDefault(c => (int)c.Number == i);
								}
							}
							// This hand's null check runs first, so when neither hand has a second
							// pair the result is -1.
							if (firstMax == null) return -1;
							if (secondMax == null) return 1;
							var maxPairRes = firstMax.CompareTo(secondMax);
							if (maxPairRes != 0) return maxPairRes;
							Card first = null;
							Card second = null;
							// Keeps the highest number that appears exactly once, which is the
							// fifth card of a five-card two-pair hand.
							for (int i = 0; i < Enum.GetNames(typeof(CardNumber)).Length; ++i)
							{
								if (Cards.Count(c => (int)c.Number == i) == 1)
								{
									first = Cards.FirstOrDefault(c => (int)c.Number == i);
								}
								if (h2.Cards.Count(c => (int)c.Number == i) == 1)
								{
									second = h2.Cards.FirstOrDefault(c => (int)c.Number == i);
								}
							}
							if (first == null) return -1;
							if (second == null) return 1;
							return first.CompareTo(second);
						}
					case HandRankType.HighCard:
					case HandRankType.OnePair:
					case HandRankType.ThreeOfKind:
					case HandRankType.Straight:
					case HandRankType.Flush:
					case HandRankType.FullHouse:
					case HandRankType.FourOfKind:
					case HandRankType.StraightFlush:
					case HandRankType.RoyalFlush:
						// The loop runs over this hand's Kickers count and reads the same index
						// from the other hand.
						for (int i = 0; i < Kickers.Count; ++i)
						{
							if (Kickers[i].CompareTo(h2.Kickers[i]) == 1) return 1;
							else if (Kickers[i].CompareTo(h2.Kickers[i]) == -1) return -1;
						}
						break;
				}
				// Reached when Type, RankCard and every compared kicker or pair are equal.
				return 0;
			}
		}

		public List<Card> GetSortedCards()
		{
			var sorted = Cards.OrderByDescending(c => c.Number).ToList();
			// Covers Straight and StraightFlush only; RoyalFlush cannot contain a Two.
			if (Type == HandRankType.Straight || Type == HandRankType.StraightFlush)
				//special case for A -> 5 straight
				if (sorted.Any(c => c.Number == CardNumber.Ace) &&
				    sorted.Any(c => c.Number == CardNumber.Two))
				{
					var aceCard = sorted.First(c => c.Number == CardNumber.Ace);
					sorted.Remove(aceCard);
					sorted.Add(aceCard);
				}
			return sorted;
		}

		public List<Card> GetPairedCards(Card pairMarker)
		{
			// IsEqualTo drops the marker card itself, leaving only its partners of the same
			// number.
			return Cards.Where(c => c.Number == pairMarker.Number && !c.IsEqualTo(pairMarker)).ToList();
		}

		private void SetFlushRank(List<Card> cards)
		{
			Type = HandRankType.Flush;
			// Cards arrive sorted highest first, so First is the top card.
			RankCard = cards.First();
			Kickers.AddRange(cards);
		}

		private void SetStraightRank(List<Card> cards)
		{
			if (IsFlush(cards))
			{
				// In a straight, Ace together with King can only be A-K-Q-J-10.
				if (cards.Any(c => c.Number == CardNumber.Ace) && cards.Any(c => c.Number == CardNumber.King))
				{
					RankCard = cards.First();
					Type = HandRankType.RoyalFlush;
				}
				else
				{
					if (cards.Any(c => c.Number == CardNumber.Ace) && cards.Any(c => c.Number == CardNumber.Two))
					{
						// In the wheel A-5-4-3-2 the ace sorts first, so index 1 is the five,
						// which ranks this straight.
						RankCard = cards[1];
					}
					else
					{
						RankCard = cards.First();
					}
					Type = HandRankType.StraightFlush;
				}
			}
			else
			{
				if (cards.Any(c => c.Number == CardNumber.Ace) && cards.Any(c => c.Number == CardNumber.Two))
				{
					RankCard = cards[1];
				}
				else
				{
					RankCard = cards.First();
				}
				Type = HandRankType.Straight;
			}
			Kickers.Add(RankCard);
		}

		private void SetPairsRank(List<Card> cards)
		{
			int maxCardPairAmount = 0;
			int secondaryMaxCardPairAmount = 0;
			bool hasTwoDifferentPairs = false;

			// Walks numbers from highest to lowest, so the first group found is the
			// highest-numbered one.
			for (int i = Enum.GetNames(typeof(CardNumber)).Length - 1; i >= 0; --i)
			{
				int pairAmount = cards.Count(c => (int)c.Number == i);

				if (pairAmount > 1)
				{
					if (maxCardPairAmount == 0)
					{
						RankCard = cards.First(c => (int)c.Number == i);
						Kickers = cards.Where(c => !((int)c.Number == i)).ToList();
						maxCardPairAmount = pairAmount;
					}
					else
					{
						secondaryMaxCardPairAmount = pairAmount;
						hasTwoDifferentPairs = true;
						// Example 5,5,5,K,K: the K pair is found first (max 2), then the fives (3
						// > 2) replace RankCard. The max count stays 2 and the secondary count is
						// 3, so the hand becomes FullHouse ranked by the five.
						if (secondaryMaxCardPairAmount > maxCardPairAmount)
						{
							RankCard = cards.First(c => (int)c.Number == i);
							Kickers = cards.Where(c => !((int)c.Number == i)).ToList();
						}
					}
				}
			}

			// Four of a kind can only be the first group found, since a second group would need at
			// least eight cards.
			if (maxCardPairAmount == 4)
			{
				Type = HandRankType.FourOfKind;
			}
			else if (maxCardPairAmount == 3)
			{
				Type = !hasTwoDifferentPairs
					? HandRankType.ThreeOfKind
					: HandRankType.FullHouse;
			}
			else if (secondaryMaxCardPairAmount == 3)
			{
				Type = HandRankType.FullHouse;
			}
			else
			{
				Type = (!hasTwoDifferentPairs
					? HandRankType.OnePair
					: HandRankType.TwoPairs);
			}
		}

		private void SetHighCardRank(List<Card> cards)
		{
			Type = HandRankType.HighCard;
			RankCard = cards.First();
			Kickers.AddRange(cards);
		}

		private static bool IsFlush(List<Card> cards)
		{
			// On an empty list All returns true without calling First.
			return cards.All(c => c.Suit == cards.First().Suit);
		}

		private static bool IsStraight(List<Card> cards)
		{
			var checkedCards = new List<Card>(cards);
			if (cards.Count == 0) return false;
			// Only indices 0 to 4 are checked, and each step must drop by exactly 1, so a repeated
			// number (diff 0) fails.
			if (cards.Any(c => c.Number == CardNumber.Ace) && cards.Any(c => c.Number == CardNumber.Two))
			{
				//special case for A -> 5 straight
				var aceCard = checkedCards.First(c => c.Number == CardNumber.Ace);
				checkedCards.Remove(aceCard);
				checkedCards.Add(aceCard);
				for (int i = 1; i < 5; ++i)
				{
					if (i == 4)
					{
						// Trace A,5,4,3,2 → 5,4,3,2,A: the diffs are 1,1,1, then index 3 is Two
						// and index 4 is Ace, so the result is true.
						if (checkedCards[i].Number != CardNumber.Ace ||
							(int)checkedCards[i - 1].Number != (int)CardNumber.Two)
						{
							return false;
						}
						continue;
					}
					int diff = (int)checkedCards[i - 1].Number - (int)checkedCards[i].Number;
					if (diff > 1 || diff == 0)
					{
						return false;
					}
				}
			}
			else
			{
				for (int i = 1; i < 5; ++i)
				{
					int diff = (int)checkedCards[i - 1].Number - (int)checkedCards[i].Number;
					if (diff > 1 || diff == 0)
					{
						return false;
					}
				}
			}

			return true;
		}

		private static bool HasPairs(List<Card> cards)
		{
			// Treats CardNumber integer values 0 up to the count of its names minus one as the
			// possible numbers.
			for (int i = 0; i < Enum.GetNames(typeof(CardNumber)).Length; ++i)
			{
				if (cards.Count(c => (int)c.Number == i) > 1)
				{
					return true;
				}
			}
			return false;
		}
	}
}
