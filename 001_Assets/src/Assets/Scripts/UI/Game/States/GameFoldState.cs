/*
 * Handles the fold phase: it locks the lobby, store and settings buttons, closes any open popups
 * and tells the server the client is ready. When the game-over message arrives it moves to the
 * result state. A Ready request with no response triggers a reconnect, and a GameHasEnded reply
 * sends the player back to the lobby.
 */
using SyroLio.Core;
using SyroLio.UI;

using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby;

using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.States
{
	public class GameFoldState : GameState
	{
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			Controller.View.LobbyButton.interactable = false;
			Controller.View.TopPanelInfo.StoreButtonController.StoreSubMenuButton.interactable = false;
			Controller.View.SettingsSubMenu.interactable = false;
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Ready)
				.AddResponder(new Responder<PokerRemoteCommand>(OnReadySuccess, OnReadyFault));
		}

		protected override void OnGameOver(GameOverMessage gameOverMessage)
		{
			Controller.Strategy.ApplyResultState(gameOverMessage);
		}

		private void OnReadySuccess(PokerRemoteCommand obj)
		{
		}

		private void OnReadyFault(PokerRemoteCommand obj)
		{
			// Other return codes are ignored, as are faults that arrive after the scene has
			// changed.
			if (UIManager.CurrentSceneController is GameSceneController && (obj.Response == null || obj.Response.ReturnCode == PokerReturnCode.GameHasEnded))
			{
				if (obj.Response == null)
				{
					MonoSingleton<PokerApp>.Instance.Connect();
				}
				else
				{
					Debug.Log($"GameFoldState.OnReadyFault, response = {JSonSerializer.Serialize(obj.Response, true)}");
					UIManager.Load(typeof(LobbySceneController));
				}
			}
		}
	}
}
