/*
 * Shows a five-card rank as one front card with two side rows. Sorted index 2 goes to the front,
 * indexes 1 and 3 to the first row, and indexes 0 and 4 to the outer second row. The animation
 * pops the front card, then flies out the first row, then the second row, finishing when the last
 * move lands. _sortedCards must hold at least five cards.
 */
using System;

using UnityEngine;

using SyroLio.UI;
using PokerKO.UI.Game.Components.HandRanks;


namespace PokerKO.UI.Game.Components {
	public sealed class HandRankCardsPresetFive : HandRankCardsPreset {
		#region Editor Properties

		[SerializeField]
		private HandRankCard _frontCard = null;
		[SerializeField]
		private HandRankCard[] _firstSideCardsPack = null;
		[SerializeField]
		private HandRankCard[] _secondSideCardsPack = null;

		[SerializeField]
		private Transform _firstRowLeft = null;
		[SerializeField]
		private Transform _firstRowRight = null;

		[SerializeField]
		private Transform _secondRowLeft = null;
		[SerializeField]
		private Transform _secondRowRight = null;

		#endregion

		public override void SetLoserHand() {
			_frontCard.SetLoserCard ();
			foreach (HandRankCard card in _firstSideCardsPack) {
				card.SetLoserCard();
			}
			foreach (HandRankCard card in _secondSideCardsPack) {
				card.SetLoserCard();
			}
		}
		
		#region HandRankAnimationController

		protected override void OnSetHand()
		{
			_frontCard.SetCard (AnimatedHandRank.Type, _sortedCards [2]);
			// The overload with a target snaps each card straight into its final slot, with no
			// tween.
			_firstSideCardsPack [0].SetCard (AnimatedHandRank.Type, _sortedCards [1],_firstRowLeft);
			_firstSideCardsPack [1].SetCard (AnimatedHandRank.Type, _sortedCards [3],_firstRowRight);
			_secondSideCardsPack [0].SetCard (AnimatedHandRank.Type, _sortedCards [0],_secondRowLeft);
			_secondSideCardsPack [1].SetCard (AnimatedHandRank.Type, _sortedCards [4],_secondRowRight);
		}

		protected override void OnAnimateHand()
		{
			_frontCard.SetCard(AnimatedHandRank.Type,_sortedCards[2]);
			_frontCard.FirstCardAnimation (AnimateFirstRow);
		}

		private void AnimateFirstRow()
		{
			// Without a target the side cards start where they sit, and DoMove then flies them to
			// their row slots.
			_firstSideCardsPack [0].SetCard (AnimatedHandRank.Type, _sortedCards [1]);
			_firstSideCardsPack [1].SetCard (AnimatedHandRank.Type, _sortedCards [3]);

			DoMove (_firstSideCardsPack[0].transform, _firstRowLeft, true);
			// Only the right-hand move carries the next step; both moves share one duration, so
			// they land together.
			DoMove (_firstSideCardsPack[1].transform, _firstRowRight, true, AnimateSecondRow);
		}

		private void AnimateSecondRow()
		{
			_secondSideCardsPack [0].SetCard (AnimatedHandRank.Type, _sortedCards [0]);
			_secondSideCardsPack [1].SetCard (AnimatedHandRank.Type, _sortedCards [4]);
			
			DoMove (_secondSideCardsPack[0].transform, _secondRowLeft, true);
			// The second row's right-hand card ends the sequence and calls the stored completion
			// callback.
			DoMove (_secondSideCardsPack[1].transform, _secondRowRight, true, FinishAnimation);
		}
		#endregion
	}
}
