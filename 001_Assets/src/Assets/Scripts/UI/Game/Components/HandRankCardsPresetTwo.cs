/*
 * Shows a pair. The rank card goes on the left card and the first card from
 * GetPairedCards(RankCard) goes on the right card. When animated, the left card pops, then both
 * cards move to their targets without scaling.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SyroLio.UI;
using PokerKO.UI.Game.Components.HandRanks;


namespace PokerKO.UI.Game.Components{
	public sealed class HandRankCardsPresetTwo : HandRankCardsPreset {
		#region Editor Properties

		[SerializeField]
		private HandRankCard _leftCard = null;
		[SerializeField]
		private HandRankCard _rightCard = null;
		[SerializeField]
		private Transform _leftCardTarget = null;
		[SerializeField]
		private Transform _rightCardTarget = null;

		private Domain.Card _pairCard;

		#endregion

		public override void SetLoserHand() {
			_leftCard.SetLoserCard ();
			_rightCard.SetLoserCard ();
		}

		protected override void OnSetHand()
		{
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_pairCard = pairedCards [0];
			_leftCard.SetCard (AnimatedHandRank.Type, AnimatedHandRank.RankCard, _leftCardTarget);
			// Both cards snap to their targets here. During animation they instead start from
			// their current positions.
			_rightCard.SetCard (AnimatedHandRank.Type, _pairCard, _rightCardTarget);
		}
		#region HandRankAnimationController
		protected override void OnAnimateHand()
		{
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_pairCard = pairedCards [0];
			_leftCard.SetCard(AnimatedHandRank.Type,AnimatedHandRank.RankCard);
			// Only the rank card pops; its partner is revealed after the pop in SpreadCards.
			_leftCard.FirstCardAnimation (SpreadCards);
		}
		private void SpreadCards()
		{
			_rightCard.SetCard (AnimatedHandRank.Type, _pairCard);
			// Unlike the other presets the left card also moves here, and doScaling is false, so
			// both cards keep their current scale.
			DoMove (_leftCard.transform, _leftCardTarget,false);
			DoMove (_rightCard.transform, _rightCardTarget,false, FinishAnimation);
		}
		#endregion
	}
}
