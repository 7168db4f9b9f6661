/*
 * Shows a three-card rank. The rank card sits in front, and the first two cards from
 * GetPairedCards(RankCard) go to left and right targets. OnSetHand places them immediately.
 * OnAnimateHand pops the front card and then flies the two side cards out. At least two paired
 * cards are required.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SyroLio.UI;
using PokerKO.UI.Game.Components.HandRanks;


namespace PokerKO.UI.Game.Components{
	public sealed class HandRankCardsPresetThree : HandRankCardsPreset
	{
		#region Editor Properties

		[SerializeField]
		private HandRankCard _frontCard = null;
		[SerializeField]
		private HandRankCard _leftCard = null;
		[SerializeField]
		private HandRankCard _rightCard = null;
		[SerializeField]
		private Transform _leftCardTarget = null;
		[SerializeField]
		private Transform _rightCardTarget = null;

		#endregion

		/// <summary>
		/// Filled by OnSetHand or OnAnimateHand and read by SpreadCards after the pop finishes.
		/// </summary>
		private Domain.Card _secondCard, _thirdCard;

		protected override void OnSetHand()
		{
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_secondCard = pairedCards [0];
			_thirdCard = pairedCards [1];

			_frontCard.SetCard (AnimatedHandRank.Type, AnimatedHandRank.RankCard);
			_leftCard.SetCard (AnimatedHandRank.Type, _secondCard, _leftCardTarget);
			_rightCard.SetCard (AnimatedHandRank.Type, _thirdCard, _rightCardTarget);
		}

		public override void SetLoserHand() {
			_frontCard.SetLoserCard ();
			_leftCard.SetLoserCard ();
			_rightCard.SetLoserCard ();
		}
		#region HandRankAnimationController
		protected override void OnAnimateHand()
		{
			// Recomputed here as well as in OnSetHand, because either entry point may run without
			// the other.
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_secondCard = pairedCards [0];
			_thirdCard = pairedCards [1];

			_frontCard.SetCard(AnimatedHandRank.Type,AnimatedHandRank.RankCard);
			_frontCard.FirstCardAnimation (SpreadCards);
		}

		private void SpreadCards()
		{
			_leftCard.SetCard (AnimatedHandRank.Type, _secondCard);
			_rightCard.SetCard (AnimatedHandRank.Type, _thirdCard);
			DoMove (_leftCard.transform, _leftCardTarget,true);
			// The right card's move carries FinishAnimation; the left one lands at the same time.
			DoMove (_rightCard.transform, _rightCardTarget,true, FinishAnimation);
		}

		#endregion
	}
}
