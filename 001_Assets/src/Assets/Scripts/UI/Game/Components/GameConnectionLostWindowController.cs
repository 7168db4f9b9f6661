/*
 * A popup shown when the game connection is lost. It fills its title and button from the texts
 * config, and the button loads the lobby scene.
 */
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	public class GameConnectionLostWindowController : PopUpWindowController
	{
		#region Unity Scene variables

		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private TextedButton _lobbyButton;

		#endregion
		
		#region MGComponent overrides

		protected override void OnStart()
		{
			base.OnStart();
			
			_titleText.text = AppConfig.TextsConfig.Config.GameConnectionLostWindow.Description;
			_lobbyButton.Text.text = AppConfig.TextsConfig.Config.GameConnectionLostWindow.Button;
			_lobbyButton.Button.PointerClick.AddListener(OnLobbyButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			// Only this handler is removed, so any other listeners on the button stay attached.
			_lobbyButton.Button.PointerClick.RemoveListener(OnLobbyButtonClicked);
		}

		#endregion
		
		#region UI handlers
		
		private void OnLobbyButtonClicked()
		{
			UIManager.Load(typeof(LobbySceneController));
		}
		
		#endregion
	}
}
