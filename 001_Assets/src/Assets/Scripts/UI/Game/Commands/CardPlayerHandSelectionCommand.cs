/*
 * Runs the user's normal turn, placing the top deck card into one of their hands. It enables
 * dragging of the deck card, listens for hand selection, and can place the card by itself once a
 * row is down to its last card and a delay has passed. A valid pick deals the card (by drag or by
 * animation), sends a Normal turn with the hand's index and finishes without waiting for the
 * reply. On release, dragging and the hands' mouse-over glows are turned off.
 */
using System;
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Game.Components;
using UnityEngine;
using SyroLio.UI;
using System.Linq;

namespace PokerKO.UI.Game.Commands
{
	public sealed class CardPlayerHandSelectionCommand : TimedCardPlayerTurnCommand
	{
		private float _lastCardInRowAutoTurnTime;

		private GameSceneController _sceneController;

		protected override void OnStart(object[] args)
		{
			_sceneController = args[1] as GameSceneController;
			var turnRemainingDuration = (int) args[2];
			_turnEndTime = DateTime.Now.AddMilliseconds(turnRemainingDuration);

			base.OnStart(args);
			Controller.DeckController.SetActiveDraggableCard(true);
			Controller.HandSelected += OnHandSelected;
			// Deadline for the automatic placement, measured in Unity's Time.time seconds from the
			// start of the command.
			_lastCardInRowAutoTurnTime = Time.time + AppConfig.GameConfig.LastCardInRowAutoTurnTime;
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();
			Controller.DeckController.SetActiveDraggableCard(false);
			Controller.HandSelected -= OnHandSelected;
			foreach (var it in Controller.HandControllers)
			{
				it.MouserOverGlow.SetActive(false);
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			if (!IsRunning)
				return;

			// True when the total card count is one short of a multiple of five. For example, 14
			// cards in all gives 4 and qualifies, while 15 gives 0 and does not.
			var lastCardInRow = Controller.HandControllers.Sum(hc => hc.Model.Cards.Count) % 5 == 4;
			if (Time.time >= _lastCardInRowAutoTurnTime && lastCardInRow && Controller.Strategy.LastCardAutoturnEnabled())
			{
				// Picks the first hand holding the fewest cards. The pick then goes through the
				// same checks as a click or a drag.
				var emptyHand = Controller.HandControllers.First(hc => hc.Model.Cards.Count == Controller.HandControllers.Min(h => h.Model.Cards.Count));
				OnHandSelected(emptyHand, false);
			}
		}

		private void OnHandSelected(HandController handController, bool isDragSelection)
		{
			// Check for correct hand selection
            if (!_sceneController.Strategy.VerifyHandSelectionTurn(handController))
			{
				// A rejected hand leaves the handler attached, so the user can pick again.
				return;
			}

		    _sceneController.Strategy.HideWrongHandMessage();

			// Unhooked before dealing so that one turn places exactly one card.
			Controller.HandSelected -= OnHandSelected;
		    Controller.DeckController.SetActiveDraggableCard(false);

			var handIndex = ArrayUtils.IndexOf(Controller.HandControllers, handController);
			if (isDragSelection)
			{
				_sceneController.View.UserCardPlayerController.DealDraggedHandTurnCard(handController, _sceneController.View.DeckController.GetTopCard());
			}
			else
			{
				_sceneController.View.UserCardPlayerController.DealHandTurnCard(_sceneController, handController, _sceneController.View.DeckController.GetTopCard());
			}
			
			MonoSingleton<PokerApp>.Instance.Turn(handIndex, 0, TurnType.Normal)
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
