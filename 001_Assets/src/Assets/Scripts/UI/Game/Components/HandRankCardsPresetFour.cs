/*
 * Shows a four-card rank. The rank card sits in front and three cards from
 * GetPairedCards(RankCard) sit at three target slots. OnSetHand places all four cards immediately.
 * OnAnimateHand pops the front card and then spreads the other three with one tween each.
 * GetPairedCards must return at least three cards, or the indexing fails.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SyroLio.UI;
using PokerKO.UI.Game.Components.HandRanks;


namespace PokerKO.UI.Game.Components {
	public sealed class HandRankCardsPresetFour : HandRankCardsPreset
	{
		#region Editor Properties

		[SerializeField]
		private HandRankCard _frontCard = null;
		[SerializeField]
		private HandRankCard _secondRankCard = null;
		[SerializeField]
		private HandRankCard _thirdRankCard = null;
		[SerializeField]
		private HandRankCard _fourthRankCard = null;
		[SerializeField]
		private Transform _secondCardTarget = null;
		[SerializeField]
		private Transform _thirdCardTarget = null;
		[SerializeField]
		private Transform _fourthCardTarget = null;

		#endregion

		/// <summary>
		/// Cached by OnAnimateHand so SpreadCards, run later from the pop callback, uses the same
		/// cards.
		/// </summary>
		Domain.Card _secondCard, _thirdCard, _fourthCard;

		public override void SetLoserHand() {
			_frontCard.SetLoserCard ();
			_secondRankCard.SetLoserCard ();
			_thirdRankCard.SetLoserCard ();
			_fourthRankCard.SetLoserCard ();
		}
		
		#region HandRankAnimationController
		protected override void OnAnimateHand()
		{
			// The paired list is fetched again on each call, so the cache always matches the
			// current AnimatedHandRank.
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_secondCard = pairedCards [0];
			_thirdCard = pairedCards [1];
			_fourthCard = pairedCards [2];

			_frontCard.SetCard (AnimatedHandRank.Type, AnimatedHandRank.RankCard);
			_frontCard.FirstCardAnimation (SpreadCards);
		}

		protected override void OnSetHand()
		{
			List<Domain.Card> pairedCards = AnimatedHandRank.GetPairedCards (AnimatedHandRank.RankCard);
			_secondCard = pairedCards [0];
			_thirdCard = pairedCards [1];
			_fourthCard = pairedCards [2];
			
			_frontCard.SetCard (AnimatedHandRank.Type, AnimatedHandRank.RankCard);
			_secondRankCard.SetCard (AnimatedHandRank.Type, _secondCard, _secondCardTarget);
			_thirdRankCard.SetCard (AnimatedHandRank.Type, _thirdCard, _thirdCardTarget);
			_fourthRankCard.SetCard (AnimatedHandRank.Type, _fourthCard, _fourthCardTarget);
		}

		private void SpreadCards()
		{
			// The cards are set before moving so their faces are correct while they fly.
			_secondRankCard.SetCard (AnimatedHandRank.Type, _secondCard);
			_thirdRankCard.SetCard (AnimatedHandRank.Type, _thirdCard);
			_fourthRankCard.SetCard (AnimatedHandRank.Type, _fourthCard);

			DoMove (_secondRankCard.transform, _secondCardTarget, true);
			DoMove (_thirdRankCard.transform, _thirdCardTarget, true);
			// Only the last of the three parallel moves calls FinishAnimation; all share one
			// duration.
			DoMove (_fourthRankCard.transform, _fourthCardTarget, true, FinishAnimation);
		}

		#endregion
	}
}
