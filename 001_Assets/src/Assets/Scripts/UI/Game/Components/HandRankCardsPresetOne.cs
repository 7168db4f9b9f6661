/*
 * Shows a single-card rank by setting the first sorted card on the front card, with a scale pop
 * when animated.
 */
using UnityEngine;
using SyroLio.UI;
using PokerKO.UI.Game.Components.HandRanks;


namespace PokerKO.UI.Game.Components{

	public sealed class HandRankCardsPresetOne : HandRankCardsPreset {
		#region Editor Properties

		[SerializeField]
		private HandRankCard _frontCard = null;

		#endregion
		#region HandRankAnimationController
		protected override void OnSetHand(){
			_frontCard.SetCard (AnimatedHandRank.Type, _sortedCards [0]);
		}

		public override void SetLoserHand(){
			_frontCard.SetLoserCard ();
		}

		protected override void OnAnimateHand()
		{
			_frontCard.SetCard(AnimatedHandRank.Type,_sortedCards[0]);
			// The pop is the whole animation, so its completion ends the preset at once.
			_frontCard.FirstCardAnimation (FinishAnimation);
		}
		#endregion
	}
}
