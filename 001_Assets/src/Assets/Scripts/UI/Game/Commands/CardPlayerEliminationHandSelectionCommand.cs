/*
 * Runs the user's elimination turn. Both players are put into elimination state, a helper prompt
 * is shown, and the command listens for a hand picked on the enemy's side. Picking a hand that is
 * already eliminated only plays a warning sound. Any other pick sends an Elimination turn with
 * that hand's index to the server, and the command finishes without waiting for the reply. On
 * release, both sides leave elimination state and the prompt is hidden.
 */
using System;
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Game.Commands
{
	public sealed class CardPlayerEliminationHandSelectionCommand : TimedCardPlayerTurnCommand
	{
		private HelperController _helperController;
		private CardPlayerController _enemyController;

		protected override void OnStart(object[] args)
		{
			_enemyController = (CardPlayerController) args[1];
			var turnRemainingDuration = (int) args[2];
			_turnEndTime = DateTime.Now.AddMilliseconds(turnRemainingDuration);

			base.OnStart(args);
			_enemyController.HandSelected += OnHandSelected;
			_enemyController.SetEliminationState(true);
			Controller.SetEliminationState(true);
			_helperController = Controller.MainHelperController;
			_helperController.EnqueueMessage(AppConfig.TextsConfig.Config.GameSceneStrings.YourEliminationTurn);
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();
			_enemyController.SetEliminationState(false);
			Controller.SetEliminationState(false);
			// Also removed in OnHandSelected. Removing a handler that is no longer attached does
			// nothing.
			_enemyController.HandSelected -= OnHandSelected;
			_helperController.HideMessage();
		}

		private void OnHandSelected(HandController hand, bool isDragSelection)
		{
			if (hand.Model.IsEliminated)
			{
				SoundManager.Instance.PlayEffect(SoundEffect.WrongHandWarning);
				return;
			}

			var handIndex = ArrayUtils.IndexOf(_enemyController.HandControllers, hand);
			// Unhooked at once so that a second click before release cannot send a second turn.
			_enemyController.HandSelected -= OnHandSelected;
			MonoSingleton<PokerApp>.Instance.Turn(handIndex, 0, TurnType.Elimination)
			    .AddResponder(new Responder<PokerRemoteCommand>(
				    		OnTurnSuccess, 
				    		OnTurnFault));

			FinishCommand(true);
		}

		private void OnTurnSuccess(PokerRemoteCommand obj)
		{
		}

		private void OnTurnFault(PokerRemoteCommand obj)
		{
            // Same fault rule as the other turn commands. A missing reply while the game scene is
            // current triggers a reconnect, and InvalidGameId is logged and returns the user to
            // the lobby.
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
