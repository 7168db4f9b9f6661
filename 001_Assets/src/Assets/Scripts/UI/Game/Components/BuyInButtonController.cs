/*
 * A chip button for one buy-in multiple: it shows the multiple times the buy-in, greys itself out
 * when unavailable and raises BuyInSelected with its model when clicked. BettingController
 * replaces its model on every refresh.
 */
using System;
using SyroLio.UI;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	[ActivationWithModel]
	public sealed class BuyInButtonController : MGComponentWithModel<BuyInButtonModel>
	{
		[SerializeField]
		private Image _chipImage;
		[SerializeField]
		private Image _glow;
		[SerializeField]
		private TextedButton _button;
		/// <summary>
		/// Set per button in the scene; BettingController matches it against the allowed modifiers.
		/// </summary>
		[SerializeField]
		private int _buyInModifier;

		public event Action<BuyInButtonModel> BuyInSelected;

		public BuyInButtonController() { }

		public int BuyInModifier
		{
			get { return _buyInModifier; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			_button.Button.PointerClick.AddListener(OnButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_button.Button.PointerClick.RemoveAllListeners();
		}

		protected override void OnModelChanged(BuyInButtonModel model)
		{
			// E.g. modifier 3 with buy-in 100 shows 300, formatted by thousands.
			_button.Text.text = UIService.FormatNumberByThousands(model.BuyInNetAmount);
			_button.Button.interactable = model.IsAvailable;
			_glow.enabled = model.IsAvailable;
			// Unavailable chips and their text take the loser-hand color and also lose their glow
			// and interactivity.
			Color color = model.IsAvailable ? (Color32)Color.white : AppConfig.ColorsConfig.kLoserHandColor;
			_chipImage.color = color;
			_button.Text.color = color;
		}

		private void OnButtonClicked()
		{
			BuyInSelected.SafeInvoke(Model);
		}
	}

	public sealed class BuyInButtonModel : SyroLio.Core.Observable
	{
		public readonly int Modifier;
		public readonly int BuyIn;
		public readonly bool IsAvailable;

		public BuyInButtonModel(int modifier, int buyIn, bool isAvailable)
		{
			Modifier = modifier;
			BuyIn = buyIn;
			IsAvailable = isAvailable;
		}

		public int BuyInNetAmount
		{
			get { return Modifier*BuyIn; }
		}
	}
}
