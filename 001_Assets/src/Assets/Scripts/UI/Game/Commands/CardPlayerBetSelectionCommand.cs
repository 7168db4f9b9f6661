/*
 * Runs the user's betting turn as a timed command. It sets the turn's end time from the remaining
 * milliseconds, queues a helper prompt, opens the betting panel and waits for BetFinished. A fold
 * must be confirmed in a popup before it is sent. Any other modifier is sent to the server at once
 * as a Bet turn, and the command finishes without waiting for the reply. On release the popup is
 * closed, the betting panel is unhooked and hidden, and the helper message is hidden.
 */
using System;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
	public sealed class CardPlayerBetSelectionCommand : TimedCardPlayerTurnCommand
	{
		private VerificationWindowController _forfeitWindow;
		private BettingController _bettingController;
		private HelperController _helperController;

		protected override void OnStart(object[] args)
		{
			var sceneController = args[1] as GameSceneController;
			var turnRemainingDuration = (int) args[2];
			// Set before base.OnStart runs. For example, 15000 remaining gives an end time 15
			// seconds from now.
			_turnEndTime = DateTime.Now.AddMilliseconds(turnRemainingDuration);

			base.OnStart(args);

			_helperController = Controller.MainHelperController;
			_helperController.EnqueueMessage(AppConfig.TextsConfig.Config.GameSceneStrings.YourBettingTurn);
			_bettingController = sceneController.View.BettingController;
			_bettingController.SetActive(true);
			_bettingController.BetFinished += OnBetFinished;
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();
			if (null != _forfeitWindow)
			{
				_forfeitWindow.Close();
			}
			if (null != _bettingController)
			{
				_bettingController.BetFinished -= OnBetFinished;
                _bettingController.gameObject.SetActive(false);
			}
			_helperController.HideMessage();
		}

		private void OnBetFinished(int betModifier)
		{
			// A fold opens a confirmation popup. The betting panel stays up and the command keeps
			// running until the popup is answered.
			if (betModifier == AppConfig.GameConfig.FoldBetModifier)
			{
				_forfeitWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<VerificationWindowController>(
					new VerificationWindowParams(
						AppConfig.TextsConfig.Config.GameSceneStrings.FoldWindowTitle,
						AppConfig.TextsConfig.Config.GameSceneStrings.FoldWindowDescription,
						AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowOkButton,
						AppConfig.TextsConfig.Config.GameSceneStrings.ForfeitWindowCancelButton
					));

				_forfeitWindow.Closed += OnForfeitWindowClosed;
			}
			else
			{
				_bettingController.SetActive(false);
				if (betModifier == AppConfig.GameConfig.CheckBetModifier)
				{
					SoundManager.Instance.PlayEffect(SoundEffect.CheckedBet);
				}
				// Bet turns always send hand index 0, so the modifier alone carries the player's
				// choice.
				MonoSingleton<PokerApp>.Instance.Turn(0, betModifier, TurnType.Bet)
				                       .AddResponder(new Responder<PokerRemoteCommand>(
					                       		OnTurnSuccess, 
					                       		OnTurnFault));

				FinishCommand(true);				
			}
		}

		private void OnForfeitWindowClosed(PopUpWindowController obj)
		{
			_forfeitWindow.Closed -= OnForfeitWindowClosed;
			// If the player cancels, only the popup handler is removed. The command keeps running
			// and the panel can still report another bet.
			if (_forfeitWindow.Result.IsConfirmed)
			{
				MonoSingleton<PokerApp>.Instance.Turn(0, AppConfig.GameConfig.FoldBetModifier, TurnType.Bet)
					.AddResponder(new Responder<PokerRemoteCommand>(
						OnTurnSuccess, 
						OnTurnFault));

				FinishCommand(true);
			}
		}

		private void OnTurnSuccess(PokerRemoteCommand obj)
		{
		}

		private void OnTurnFault(PokerRemoteCommand obj)
		{
            // If the game scene is current and no reply came back, the client reconnects. A reply
            // with InvalidGameId is logged and the user is sent back to the lobby. Every other
            // fault is ignored.
            if (UIManager.CurrentSceneController is GameSceneController && null == obj.Response || (null != obj.Response && obj.Response.ReturnCode == PokerReturnCode.InvalidGameId))
            {
                if (null == obj.Response)
                {
                    MonoSingleton<PokerApp>.Instance.Connect();
                }
                else
                {
                    Debug.Log(string.Format("{0}.{1}, response = {2}", GetType().Name, "OnTurnFault", JSonSerializer.Serialize(obj.Response, true)));
                    UIManager.Load(typeof(PokerKO.UI.Lobby.LobbySceneController));
                }
            }
		}
	}
}
