/*
 * Packs a HandRank's cards into two longs, one byte per card for suit and one for number. Convert
 * unpacks them and rebuilds the HandRank by running evaluation again.
 */
using System;
using System.Collections.Generic;
using PokerKO.Domain;

namespace PokerKO.TO
{
	public sealed class HandRankTO : TransferObject
	{
		[Field(0)]
		public long Suits;

		[Field(1)]
		public long Numbers;

		public HandRankTO()
		{
			
		}

		public HandRankTO(HandRank handRank)
		{
			var suitBytes = new byte[8];
			var numberBytes = new byte[8];
			// Card i goes into byte i of both arrays, and unused bytes stay zero.
			for (int i = 0; i < handRank.Cards.Count; ++i)
			{
				suitBytes[i] = (byte)handRank.Cards[i].Suit;
				numberBytes[i] = (byte)handRank.Cards[i].Number;
			}
			Suits = BitConverter.ToInt64(suitBytes, 0);
			Numbers = BitConverter.ToInt64(numberBytes, 0);
		}

		public static HandRank Convert(HandRankTO handRankTo)
		{
			if (handRankTo == null) return null;
			var cards = new List<Card>();
			var s = BitConverter.GetBytes(handRankTo.Suits);
			var n = BitConverter.GetBytes(handRankTo.Numbers);
			// Only five bytes are read, so cards beyond the fifth are dropped, and the new
			// HandRank recomputes Type, RankCard and Kickers from these five.
			for (int i = 0; i < 5; ++i)
			{
				cards.Add(new Card((CardSuit)s[i], (CardNumber)n[i]));
			}
			return new HandRank(cards);
		}
	}
}
