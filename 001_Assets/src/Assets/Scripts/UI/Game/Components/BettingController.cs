/*
 * Controls the slide-in betting panel with check or call, bet or raise, fold and a row of buy-in
 * chips, and reports each choice as an integer modifier through BetFinished. BettingModel supplies
 * the buy-in, the bets so far and the allowed modifiers; ApplyModelData rebuilds each chip's model
 * and the button labels from it when the panel is shown or the model changes. Fold and check send
 * modifiers from game config, chips send their own modifier, and the raise button only toggles the
 * chip panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	public sealed class BettingController : MGComponentWithModel<BettingModel>
	{
		private const float kAppearingTweenDuration = 0.5f;
		private const int kOffscreenPositionY = -800;

		[SerializeField]
		private BuyInButtonController[] _buyInButtons;
		[SerializeField]
		private CanvasGroup _raisePanel;
		[SerializeField]
		private TextedButton _checkButton;
		[SerializeField]
		private TextedButton _raiseButton;
		[SerializeField]
		private TextedButton _foldButton;

		public event Action<int> BetFinished; 

		public BettingController() { }

		protected override void OnStart()
		{
			base.OnStart();
			foreach (var controller in _buyInButtons)
			{
				controller.BuyInSelected += OnBuyInSelected;
			}
			_foldButton.Button.PointerClick.AddListener(OnFoldClicked);
			_checkButton.Button.PointerClick.AddListener(OnCheckClicked);
			_raiseButton.Button.PointerClick.AddListener(OnRaiseClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			foreach (var controller in _buyInButtons.Where(b => null != b))
			{
				controller.BuyInSelected -= OnBuyInSelected;
			}

			_foldButton.Button.PointerClick.RemoveAllListeners();
			_checkButton.Button.PointerClick.RemoveAllListeners();
			_raiseButton.Button.PointerClick.RemoveAllListeners();

			// Stops a pending slide tween so its completion callback does not run after release.
			transform.DOKill();
		}

		public void SetActive(bool isEnabled)
		{
			if (isEnabled)
			{
				ApplyModelData();
				ShowPanelTween();
			}
			else
			{
				HidePanelTween();
			}
		}

		protected override void OnModelChanged(BettingModel model)
		{
			ApplyModelData();
		}

		private void ApplyModelData()
		{
			foreach (var buyInbutton in _buyInButtons)
			{
				// A chip is enabled only if its modifier appears in AvailableBetModifiers; its
				// amount comes from BuyIn.
				bool isAvailable = Model.AvailableBetModifiers.Any(bm => bm == buyInbutton.BuyInModifier);
				buyInbutton.Model = new BuyInButtonModel(buyInbutton.BuyInModifier, Model.BuyIn, isAvailable); 
			}

			// Any positive recorded bet counts as a raise and switches the labels to Raise and
			// Call; with no bets or only zeros they read Bet and Check.
			bool someoneRaised = Model.BetResults.Count > 0 && Model.BetResults.Any(br => br > 0);

			_raiseButton.Text.text = someoneRaised
				? AppConfig.TextsConfig.Config.GameSceneStrings.Raise
				: AppConfig.TextsConfig.Config.GameSceneStrings.Bet;
			_checkButton.Text.text = someoneRaised
				? AppConfig.TextsConfig.Config.GameSceneStrings.Call
				: AppConfig.TextsConfig.Config.GameSceneStrings.Check;
			_foldButton.Text.text = AppConfig.TextsConfig.Config.GameSceneStrings.Fold;

			// The raise button disappears when no modifier is allowed.
			_raiseButton.gameObject.SetActive(Model.RaiseAvailable);
		}

		private void OnFoldClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			BetFinished.SafeInvoke(AppConfig.GameConfig.FoldBetModifier);
		}
		private void OnBuyInSelected(BuyInButtonModel buyInModel)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			BetFinished.SafeInvoke(buyInModel.Modifier);
			SetRaisePanelActive(false);
		}
		private void OnCheckClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			BetFinished.SafeInvoke(AppConfig.GameConfig.CheckBetModifier);
			SetRaisePanelActive(false);
		}
		private void OnRaiseClicked()
		{
			SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			// blocksRaycasts doubles as the chip panel's open flag, so each click flips it.
			SetRaisePanelActive(!_raisePanel.blocksRaycasts);
		}

		private void ShowPanelTween()
		{
			gameObject.SetActive(true);
			// From() animates from y = -800 up to the panel's current position.
			CachedTransform.DOLocalMoveY(kOffscreenPositionY, kAppearingTweenDuration).From().SetEase(Ease.InOutSine).Play();
		}

		private void HidePanelTween()
		{
			// The original position is restored after hiding so the next From() tween ends where
			// the panel belongs.
			Vector3 oldPosition = CachedTransform.localPosition;
			CachedTransform.DOLocalMoveY(kOffscreenPositionY, kAppearingTweenDuration).SetEase(Ease.InOutSine).Play().OnComplete(
				() =>
				{
					OnHideTweenFinished(oldPosition);
				});
		}

		private void OnHideTweenFinished(Vector3 position)
		{
			gameObject.SetActive(false);
			CachedTransform.localPosition = position;
		}

		/// <summary>
		/// Hides the chip panel visually and from input together; alpha alone would leave hidden
		/// chips clickable.
		/// </summary>
		private void SetRaisePanelActive(bool isActive)
		{
			_raisePanel.alpha = isActive ? 1 : 0;
			_raisePanel.interactable = isActive;
			_raisePanel.blocksRaycasts = isActive;
		}
	}

	/// <summary>
	/// Observable betting state read by BettingController: the buy-in, recorded bet amounts and the
	/// allowed chip modifiers.
	/// </summary>
	public sealed class BettingModel : SyroLio.Core.Observable
	{
		public readonly int BuyIn;
		public readonly List<int> BetResults = new List<int>();
		public int CurrentBet;
		public List<int> AvailableBetModifiers;

		public BettingModel(Domain.MatchSettings matchSettings)
		{
			// Starts at twice the buy-in, e.g. 100 for a buy-in of 50.
			CurrentBet = 2*matchSettings.BuyIn;
			BuyIn = matchSettings.BuyIn;
			AvailableBetModifiers = new List<int>();
		}

		public bool RaiseAvailable
		{
			get { return AvailableBetModifiers.Count > 0; }
		}

		public void AddBet(int betAmount)
		{
			BetResults.Add(betAmount);
		}
	}
}
