/*
 * Shows the rank badge for a hand: a background sprite chosen by rank type, a rank-name sprite, a
 * coloured glow and the card preset that matches the rank. SetRank fills everything at once.
 * SetAnimatedRank first pulses the badge scale; for winners it then lets the preset animate before
 * the glow is set and the stored callback runs. SetLoserHand recolours the badge and dims the
 * preset. Each of these entry points calls InitMap first, so the type-to-sprite and type-to-preset
 * maps are rebuilt before use.
 */
using DG.Tweening;
using System.Linq;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using PokerKO.UI.Game.Components.HandRanks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	/// <summary>
	/// Displays hand rank for specified <see cref="Hand"/>.
	/// </summary>
	public sealed class HandRankController : MGComponent
	{
		#region Fields
		[SerializeField]
		private Transform _baseTransform = null;
		[SerializeField]
		private ExtendedImage _baseImage = null;
		[SerializeField]
		private ExtendedImage _baseText = null;
		[SerializeField]
		private Image _glow = null;
		[SerializeField]
		private HandRankCardsPreset[] _cardPresets = null;


		/// <summary>
		/// Holds the onComplete passed to SetAnimatedRank until OnRankCardAnimationFinished invokes
		/// it; a later SetAnimatedRank call replaces it.
		/// </summary>
		private Action _finishedCallback;

		private const string kGreenBaseBackName = "RankBaseBackGreen";
		private const string kSilverBaseBackName = "RankBaseBackSilver";
		private const string kBlueBaseBackName = "RankBaseBackBlue";
		private const string kGoldBaseBackName = "RankBaseBackGold";
		private const string kVioletBaseBackName = "RankBaseBackViolet";
		/// <summary>
		/// Filled with the rank type's enum name; for example, HandRankType.Flush gives the
		/// resource name RankBaseNameFlush.
		/// </summary>
		private const string kBaseRankTextNameFormat = "RankBaseName{0}";
		private const float kInitialScale = 1.3f;
		private const float kDownScaleDuration = 0.2f;

		private readonly Dictionary<HandRankType, HandRankCardsPreset> _presetMap = new Dictionary<HandRankType, HandRankCardsPreset>();
		private Dictionary<HandRankType, string> _baseBackNameMap = new Dictionary<HandRankType, string>();
		#endregion


		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Kills the badge scale tweens without completing them, so their OnComplete handlers
			// do not run after release. This also stops the preset animation and the finished
			// callback that those handlers would start.
			_baseImage.transform.DOKill(false);
		}


		public void Reset()
		{
			gameObject.SetActive(false);
		}

		public void SetRank(HandRank rank)
		{
			// A rank with no cards leaves the controller untouched, including its active state.
			if (rank.Cards.Count == 0)
				return;

			InitMap();
			gameObject.SetActive(true);
			_baseImage.Image.sprite = Resources.Load<Sprite>(_baseBackNameMap[rank.Type]);
			_baseText.Image.sprite = Resources.Load<Sprite>(string.Format(kBaseRankTextNameFormat, rank.Type));
			// Parenting the text under the base image makes it follow the base's scale tween in
			// SetAnimatedRank.
			_baseText.transform.SetParent(_baseImage.transform);

			_baseImage.Image.enabled = true;
			_baseText.Image.enabled = true;

			_presetMap[rank.Type].SetHand(rank);
			_glow.color = AppConfig.ColorsConfig.HandRanksColors[rank.Type];
			// The glow shows only when the rank's configured colour differs from kZeroAlpha.
			_glow.enabled = AppConfig.ColorsConfig.HandRanksColors[rank.Type] != AppConfig.ColorsConfig.kZeroAlpha;
			gameObject.SetActive(true);
		}

		public void SetAnimatedRank(HandRank rank, bool isWinner, Action onComplete)
		{
			InitMap();
			_finishedCallback = onComplete;
			gameObject.SetActive(true);
			_baseImage.Image.sprite = Resources.Load<Sprite>(_baseBackNameMap[rank.Type]);
			_baseText.Image.sprite = Resources.Load<Sprite>(string.Format(kBaseRankTextNameFormat, rank.Type));
			_baseText.transform.SetParent(_baseImage.transform);

			_baseImage.Image.enabled = true;
			_baseText.Image.enabled = true;

			// Scales the badge up to 1.3 over 0.2 s. Once that completes, downScale brings it back
			// to 1 over another 0.2 s, so OnBaseDownScaleFinished runs about 0.4 s after this
			// call.
			var upScale = _baseImage.transform.DOScale(Vector3.one * kInitialScale, kDownScaleDuration).Play();

			var downScale = _baseImage.transform.DOScale(Vector3.one, kDownScaleDuration).OnComplete(() =>
				{
					OnBaseDownScaleFinished(rank, isWinner);
				}
			);

			upScale.OnComplete(() =>
			{
				downScale.Play();
			});
		}

		public void SetLoserHand(Hand model)
		{
			InitMap();
			_glow.enabled = false;
			_baseImage.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
			_baseText.Image.color = AppConfig.ColorsConfig.kLoserHandColor;
			_presetMap[model.Rank.Type].SetLoserHand();
		}


		#region Event Handlers
		private void OnBaseDownScaleFinished(HandRank rank, bool isWinner)
		{
			// Only winners get the preset card animation; losers go straight to setting the glow
			// and invoking the callback.
			if (isWinner)
			{
				_presetMap[rank.Type].AnimateHand(rank, () =>
					{
						OnRankCardAnimationFinished(rank);
					}
				);
			}
			else
			{
				OnRankCardAnimationFinished(rank);
			}
		}

		private void OnRankCardAnimationFinished(HandRank rank)
		{
			_glow.color = AppConfig.ColorsConfig.HandRanksColors[rank.Type];
			_glow.enabled = AppConfig.ColorsConfig.HandRanksColors[rank.Type] != AppConfig.ColorsConfig.kZeroAlpha;
			ActionUtils.SafeInvoke(_finishedCallback);
		}
		#endregion

		#region Lifecycle Methods
		private void InitMap()
		{
			// Clearing first is needed because Dictionary.Add throws on an existing key, and this
			// method runs on every SetRank, SetAnimatedRank and SetLoserHand call.
			_baseBackNameMap.Clear();
			_presetMap.Clear();
			_baseBackNameMap.Add(HandRankType.HighCard, kVioletBaseBackName);
			_baseBackNameMap.Add(HandRankType.OnePair, kGreenBaseBackName);
			_baseBackNameMap.Add(HandRankType.TwoPairs, kBlueBaseBackName);
			_baseBackNameMap.Add(HandRankType.ThreeOfKind, kSilverBaseBackName);
			_baseBackNameMap.Add(HandRankType.Straight, kSilverBaseBackName);
			_baseBackNameMap.Add(HandRankType.Flush, kSilverBaseBackName);
			_baseBackNameMap.Add(HandRankType.FullHouse, kGoldBaseBackName);
			_baseBackNameMap.Add(HandRankType.FourOfKind, kGoldBaseBackName);
			_baseBackNameMap.Add(HandRankType.StraightFlush, kGoldBaseBackName);
			_baseBackNameMap.Add(HandRankType.RoyalFlush, kGoldBaseBackName);
			// First throws InvalidOperationException if _cardPresets has no preset of the needed
			// type. Straight, Flush, FullHouse, StraightFlush and RoyalFlush all map to the same
			// first HandRankCardsPresetFive found.
			_presetMap.Add(HandRankType.HighCard, _cardPresets.First(cp => cp is HandRankCardsPresetOne));
			_presetMap.Add(HandRankType.OnePair, _cardPresets.First(cp => cp is HandRankCardsPresetTwo));
			_presetMap.Add(HandRankType.TwoPairs, _cardPresets.First(cp => cp is HandRankCardsPresetTwoPair));
			_presetMap.Add(HandRankType.ThreeOfKind, _cardPresets.First(cp => cp is HandRankCardsPresetThree));
			_presetMap.Add(HandRankType.Straight, _cardPresets.First(cp => cp is HandRankCardsPresetFive));
			_presetMap.Add(HandRankType.Flush, _cardPresets.First(cp => cp is HandRankCardsPresetFive));
			_presetMap.Add(HandRankType.FullHouse, _cardPresets.First(cp => cp is HandRankCardsPresetFive));
			_presetMap.Add(HandRankType.FourOfKind, _cardPresets.First(cp => cp is HandRankCardsPresetFour));
			_presetMap.Add(HandRankType.StraightFlush, _cardPresets.First(cp => cp is HandRankCardsPresetFive));
			_presetMap.Add(HandRankType.RoyalFlush, _cardPresets.First(cp => cp is HandRankCardsPresetFive));
		}
		#endregion
	}
}
