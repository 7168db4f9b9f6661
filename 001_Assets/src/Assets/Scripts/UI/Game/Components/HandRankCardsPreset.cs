/*
 * Base for the widgets that display a ranked hand's cards. SetHand lays the cards out at once
 * through OnSetHand. AnimateHand stores a completion callback and starts the staged animation
 * through OnAnimateHand. Both store the rank and its sorted cards before delegating, so subclasses
 * can read AnimatedHandRank and _sortedCards. Subclasses chain steps with DoMove callbacks and
 * call FinishAnimation at the end.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using SyroLio.UI;
using SyroLio.UI.Atlas;


namespace PokerKO.UI.Game.Components{
	public abstract class HandRankCardsPreset : MGComponent
	{
		#region Consts

		protected const float kCardFlyingDuration = 0.4f;

		#endregion

		#region Fields

		protected List<PokerKO.Domain.Card> _sortedCards;

		/// <summary>
		/// Set only by AnimateHand; after SetHand, FinishAnimation would fire whatever callback was
		/// stored last.
		/// </summary>
		private Action OnComplete;

		#endregion

		protected PokerKO.Domain.HandRank AnimatedHandRank
		{
			get;
			private set;
		}

		public void SetHand(PokerKO.Domain.HandRank rank)
		{
			AnimatedHandRank = rank;
			_sortedCards = rank.GetSortedCards ();
			OnSetHand ();
		}

		public void AnimateHand(PokerKO.Domain.HandRank rank, Action onComplete)
		{
			OnComplete = onComplete;
			AnimatedHandRank = rank;
			_sortedCards = rank.GetSortedCards ();
			OnAnimateHand ();
		}

		public abstract void SetLoserHand();

		protected void FinishAnimation()
		{
			ActionUtils.SafeInvoke (OnComplete);
		}

		protected abstract void OnAnimateHand();
		protected abstract void OnSetHand();

		protected void DoMove(Transform movableTarget, Transform aimTarget,bool doScaling,Action callback = null)
		{
			movableTarget.DOLocalMove (aimTarget.localPosition, kCardFlyingDuration).Play();
			// The callback hangs on the rotation tween, which has the same duration as the move,
			// so it fires when the card lands.
			movableTarget.DOLocalRotate (aimTarget.localEulerAngles, kCardFlyingDuration).Play ().OnComplete(()=>
				ActionUtils.SafeInvoke (callback)
			);

			// Scaling is optional; presets that pass false keep the card's current scale.
			if (doScaling) {
				movableTarget.DOScale (aimTarget.localScale, kCardFlyingDuration);
			}
		}
	}
}
