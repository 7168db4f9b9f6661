using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	/// <summary>
	/// Displays helping panel in card voting that shows informing and waring messages.
	/// Also provides using of joker item.
	/// <see cref="PlayerProfile"/> model.
	/// </summary>
	public sealed class JokerPanelController : MGComponentWithModel<PlayerProfile>
	{
		#region Fields
		[SerializeField]
		private GameObject _helperPanel = null;
		[SerializeField]
		private GameObject _jokerCountIndicator = null;
		[SerializeField]
		private TextedButton _jokerButton = null;
		[SerializeField]
		private Text _helperPanelText = null;
		[SerializeField]
		private Text _jokerCount = null;
		#endregion



		public TextedButton JokerButton
		{
			get
			{
				return _jokerButton;
			}
		}


		protected override void OnStart()
		{
			base.OnStart();
			// The button label comes from the text config.
			_jokerButton.Text.text = AppConfig.TextsConfig.Config.GameSceneStrings.Joker;
		}

		/// <summary>
		/// Sets joker panel active.
		/// </summary>
		/// <param name="isActive">Specifies whether joker panel is active or not.</param>
		public void SetActive(bool isActive)
		{
			_helperPanel.SetActive(isActive);

			// Refreshes the text on every show or hide so it follows the current joker count.
			SetHelperPanel();
		}


		#region Lifecycle Methods
		/// <summary>
		/// Sets myself on hide for joker button and its indicator and sets helper panel according to <see cref="Model"/>.
		/// </summary>
		/// <param name="model">Joker item number setted to player.</param>
		protected override void OnModelChanged(PlayerProfile model)
		{
			// The indicator is hidden when the count is zero or below.
			_jokerCountIndicator.SetActive(model.Jokers > 0);
			// Counts above 99 show as "99+".
			_jokerCount.text = model.Jokers > 99 ? "99+" : model.Jokers.ToString();

			SetHelperPanel();
		}
		#endregion


		/// <summary>
		/// Sets joker messages.
		/// </summary>
		private void SetHelperPanel()
		{
			// This can run before any model is set; the text stays as it is until OnModelChanged
			// calls again.
			if (null == Model)
			{
				return;
			}

			_helperPanelText.text = Model.Jokers > 0
				? AppConfig.TextsConfig.Config.GameSceneStrings.JokerHelpMessage
				: AppConfig.TextsConfig.Config.GameSceneStrings.InsufficientJokersMessage;
		}
	}
}
