/*
 * Lays out a two-pair hand as four cards: the rank card and its partner go on the left, the other
 * pair goes on the right, and each pair is a front card with a back card. OnSetHand and
 * OnAnimateHand both work out the four card models from AnimatedHandRank in the same way.
 * OnSetHand places all four cards at once. OnAnimateHand shows the front cards first and moves
 * each back card toward its target only when that front card's first animation completes.
 */
using DG.Tweening;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO;
using PokerKO.Domain;
using PokerKO.UI.Game.Components.HandRanks;
using System.Collections.Generic;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	/// <summary>
	/// Manages specific hand rank preset for <see cref="HandRankType.TwoPair"/>.
	/// </summary>
	public sealed class HandRankCardsPresetTwoPair : HandRankCardsPreset
	{
		[SerializeField]
		private HandRankCard _leftFrontCard = null;
		[SerializeField]
		private HandRankCard _rightFrontCard = null;
		[SerializeField]
		private HandRankCard _leftBackCard = null;
		[SerializeField]
		private HandRankCard _rightBackCard = null;
		[SerializeField]
		private Transform _leftCardTarget = null;
		[SerializeField]
		private Transform _rightCardTarget = null;


		private Card _leftFrontCardModel;
		private Card _leftBackCardModel;
		private Card _rightFrontCardModel;
		private Card _rightBackCardModel;


		/// <summary>
		/// Marks all four card views as losing; the stored card models are not touched.
		/// </summary>
		public override void SetLoserHand()
		{
			_leftFrontCard.SetLoserCard();
			_rightFrontCard.SetLoserCard();
			_leftBackCard.SetLoserCard();
			_rightBackCard.SetLoserCard();
		}



		#region Event Handlers
		protected override void OnSetHand()
		{
			_leftFrontCardModel = AnimatedHandRank.RankCard;
			var pairedCards = AnimatedHandRank.GetPairedCards(_leftFrontCardModel);
			_leftBackCardModel = pairedCards[0];

			// Removing the rank card's pair leaves only the second pair and the kicker for the
			// loop below. For remaining cards 7, 7, 2, the first 7 has a count of 2, so it and the
			// other 7 are taken and the loop stops.
			var cards = AnimatedHandRank.Cards.Except(pairedCards).ToList();
			var secondPairCards = new List<Card>();

			foreach (var currentCard in cards)
			{
				var currentCardNumber = currentCard.Number;

				if (cards.Count(c => c.Number == currentCard.Number) > 1)
				{
					secondPairCards.Add(currentCard);
					secondPairCards.Add(cards.First(c => c.Number == currentCardNumber && !c.IsEqualTo(currentCard)));
					break;
				}
			}

			// If no number repeats among the remaining cards, secondPairCards stays empty and this
			// index throws ArgumentOutOfRangeException.
			_rightFrontCardModel = secondPairCards[0];
			_rightBackCardModel = secondPairCards[1];

			_leftFrontCard.SetCard(AnimatedHandRank.Type, _leftFrontCardModel);
			_rightFrontCard.SetCard(AnimatedHandRank.Type, _rightFrontCardModel);
			// Back cards are given their target transform directly here, with no move tween as in
			// OnAnimateHand.
			_leftBackCard.SetCard(AnimatedHandRank.Type, _leftBackCardModel, _leftCardTarget);
			_rightBackCard.SetCard(AnimatedHandRank.Type, _rightBackCardModel, _rightCardTarget);
		}

		protected override void OnAnimateHand()
		{
			_leftFrontCardModel = AnimatedHandRank.RankCard;
			var pairedCards = AnimatedHandRank.GetPairedCards(_leftFrontCardModel);
			_leftBackCardModel = pairedCards[0];

			var cards = AnimatedHandRank.Cards.Except(pairedCards).ToList();
			var secondPairCards = new List<Card>();

			foreach (var currentCard in cards)
			{
				var currentCardNumber = currentCard.Number;

				if (cards.Count(c => c.Number == currentCard.Number) > 1)
				{
					secondPairCards.Add(currentCard);
					secondPairCards.Add(cards.First(c => c.Number == currentCardNumber && !c.IsEqualTo(currentCard)));
					break;
				}
			}

			_rightFrontCardModel = secondPairCards[0];
			_rightBackCardModel = secondPairCards[1];

			_leftFrontCard.SetCard(AnimatedHandRank.Type, _leftFrontCardModel);
			_rightFrontCard.SetCard(AnimatedHandRank.Type, _rightFrontCardModel);

			// Each back card gets its model and starts moving only when its own front card's first
			// animation calls back. Both moves pass FinishAnimation as their completion.
			_leftFrontCard.FirstCardAnimation(() =>
			{
				DoSpreadCard(_leftBackCard, _leftBackCardModel, _leftCardTarget);
			});

			_rightFrontCard.FirstCardAnimation(() =>
			{
				DoSpreadCard(_rightBackCard, _rightBackCardModel, _rightCardTarget);
			});
		}


		private void DoSpreadCard(HandRankCard handCard, Card model, Transform target)
		{
			handCard.SetCard(AnimatedHandRank.Type, model);
			DoMove(handCard.transform, target, false, FinishAnimation);
		}
		#endregion
	}
}
