/*
 * Renders one card of a ranked hand from sprites loaded by name. The rank type picks the card back
 * and glow colour, and the card supplies the number and suit sprites. SetCard must run before
 * FirstCardAnimation, because it records the scale the pop returns to. SetLoserCard tints the card
 * afterwards for a losing hand.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SyroLio.UI;
using SyroLio.UI.Atlas;
using DG.Tweening;


namespace PokerKO.UI.Game.Components.HandRanks {

	public sealed class HandRankCard : MGComponent {
		#region Editor Properties

		[SerializeField]
		private ExtendedImage _foreGround = null;
		[SerializeField]
		private ExtendedImage _number = null;
		[SerializeField]
		private ExtendedImage _suit = null;
		[SerializeField]
		private Image _glow = null;

		#endregion



		#region Consts

		/// <summary>
		/// The pop scales to 1.3 times the recorded scale over 0.2s, then back over 0.2s, for 0.4s
		/// in total.
		/// </summary>
		private const float kInitialUpScale = 1.3f;
		private const float kDownScaleDuration = 0.2f;

		private const string kSilverCardName = "RankCardBackSilver";
		private const string kGoldenCardName = "RankCardBackGolden";
		private const string kBlueCardName = "RankCardBackBlue";
		private const string kGreenCardName = "RankCardBackGreen";
		private const string kVioletCardName = "RankCardBackViolet";

		private const string kRankCardNumberNameFormat = "RankCardNumber{0}";
		private const string kRankCardSuitNameFormat = "RankCardSuit{0}";

		#endregion



		#region Fields

		/// <summary>
		/// Maps each rank type to a back sprite; several types share one colour. A type missing
		/// from the map makes SetCard throw KeyNotFoundException.
		/// </summary>
		private Dictionary<PokerKO.Domain.HandRankType, string> _cardBackNameMap = new Dictionary<PokerKO.Domain.HandRankType, string>();
		private Vector3 _initialScale;
		private Sequence _sequence;

		#endregion



		#region Unity Lifecycle

		public HandRankCard()
		{
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.HighCard, kVioletCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.OnePair, kGreenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.TwoPairs, kBlueCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.FullHouse, kGoldenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.Flush, kVioletCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.Straight, kGreenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.ThreeOfKind, kBlueCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.FourOfKind, kSilverCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.StraightFlush, kSilverCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.FiveOfAKind, kSilverCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.RoyalFlush, kGoldenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.PokerKO, kGoldenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.FiveOfAKindKO, kGoldenCardName);
			_cardBackNameMap.Add (PokerKO.Domain.HandRankType.RoyalPokerKO, kGoldenCardName);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Passing false stops the sequence without completing it, so its onComplete callback
			// is not raised during release.
			_sequence.Kill (false);
		}

		#endregion


		#region Public Methods
		public void SetLoserCard()
		{
			// Dims all three images with one colour and turns the glow off; SetCard brings the
			// glow back only through its own colour check.
			_foreGround.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
			_number.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
			_suit.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
			_glow.enabled = false;
		}

		public void SetCard(PokerKO.Domain.HandRankType rankType,PokerKO.Domain.Card card, Transform targetTransform)
		{
			// The base overload records _initialScale before the snap below, so a later pop starts
			// from the pre-snap scale.
			SetCard (rankType, card);
			// Copies the target's local position, rotation and scale, placing the card with no
			// tween.
			transform.localPosition = targetTransform.localPosition;
			transform.localEulerAngles = targetTransform.localEulerAngles;
			transform.localScale = targetTransform.localScale;
		}

		public void SetCard(PokerKO.Domain.HandRankType rankType,PokerKO.Domain.Card card)
		{
			// Records the current scale for FirstCardAnimation; with a scale of 1 the pop goes 1
			// to 1.3 to 1.
			_initialScale = transform.localScale;
			_foreGround.Image.sprite = Resources.Load<Sprite> (_cardBackNameMap[rankType]);
			// Sprite names come from the format strings, filled with the card's Number and Suit.
			_number.Image.sprite = Resources.Load<Sprite> (string.Format (kRankCardNumberNameFormat, card.Number));
			_suit.Image.sprite = Resources.Load<Sprite> (string.Format (kRankCardSuitNameFormat, card.Suit));
			_glow.color = AppConfig.ColorsConfig.HandRanksColors [rankType];
			// The glow is enabled only when the rank colour differs from kZeroAlpha.
			_glow.enabled = AppConfig.ColorsConfig.HandRanksColors [rankType] != AppConfig.ColorsConfig.kZeroAlpha;
			// The card object is activated here, so cards stay hidden until a card is set on them.
			gameObject.SetActive (true);
		}

		public void FirstCardAnimation(Action onComplete)
		{
			// A new sequence replaces the stored one each time, and release kills only the latest.
			_sequence = DOTween.Sequence ();
			_sequence.Append (transform.DOScale (_initialScale * kInitialUpScale, kDownScaleDuration));
			_sequence.Append (transform.DOScale (_initialScale, kDownScaleDuration));
			// onComplete fires after both scale steps, which is how presets chain the next
			// animation stage.
			_sequence.Play ().OnComplete (() => ActionUtils.SafeInvoke (onComplete));
		}
		#endregion
	}
}
