/*
 * Maps game scene events onto GameSceneController: each Apply method switches the controller's
 * StateMachine to one state type and passes along the message that state needs. The remaining
 * methods act on the view directly. They hide or switch the deck when the active row changes,
 * check which hand may take a card and warn with a sound and message, open popups, and build the
 * result window model. Every method is virtual, so a derived strategy can override any single
 * step, including which card player strategies are created.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using SyroLio.Core;
using SyroLio.UI;

using PokerKO.Domain;
using PokerKO.Net.Messages;
using PokerKO.TO;
using PokerKO.UI.Components;
using PokerKO.UI.Game.CardPlayer.Strategies;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Game.States;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Submenus;

using UnityEngine.UI;

namespace PokerKO.UI.Game
{
	#region Strategy
	public class GameStrategy : UIControllerStrategyTyped<GameSceneController>
	{
		public virtual void ApplyInitState(MatchSettings matchSettings)
		{
			Controller.StateMachine.ApplyState<GameInitState>(matchSettings);
		}

		public virtual void ApplyDealingState(DealingMessage dealingMessage)
		{
			Controller.StateMachine.ApplyState<GameDealingState>(dealingMessage);
		}

		public virtual void ApplyRejoinState()
		{
			Controller.StateMachine.ApplyState<GameRejoinState>();
		}
		/// <summary>
		/// The rejoin info is passed only when present; without it the play state starts with no
		/// arguments at all rather than a null argument.
		/// </summary>
		public virtual void ApplyPlayState(Net.Messages.GetGame.GetGameResponseMessage gameRejoinInfo = null)
		{
			if (gameRejoinInfo != null)
			{
				Controller.StateMachine.ApplyState<GamePlayState>(gameRejoinInfo);
			}
			else
			{
				Controller.StateMachine.ApplyState<GamePlayState>();
			}
		}

		public virtual void ApplyShowDownState(GameOverMessage gameOverMessage)
		{
			Controller.StateMachine.ApplyState<GameShowDownState>(gameOverMessage);
		}

		public virtual void ApplyShowDownState()
		{
			Controller.StateMachine.ApplyState<GameShowDownState>();
		}

		public virtual void ApplyResultState(GameOverMessage gameOverMessage)
		{
			// Both card players' pending commands are terminated first; only then does the result
			// state start with the game over message.
			Controller.View.EnemyCardPlayerController.TerminateCommands();
			Controller.View.UserCardPlayerController.TerminateCommands();
			Controller.StateMachine.ApplyState<GameResultState>(gameOverMessage);
		}

		public virtual void ApplyConnectionLostState()
		{
			// Unlike the other Apply methods, this leaves the state machine alone and only
			// replaces the open popups with the connection lost window.
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			MonoSingleton<PopUpController>.Instance.CreatePopUp<GameConnectionLostWindowController>();
		}

		public virtual void ApplyFoldState()
		{
			Controller.StateMachine.ApplyState<GameFoldState>();
		}

		public virtual void OnCurrentRowIndexUpdated()
		{
			// Once the active row index equals MaxCardsInHand the deck is hidden, but its hidden
			// mode flag below is still recomputed.
			if (Controller.Model.ActiveRow.Index == AppConfig.GameConfig.MaxCardsInHand)
			{
				Controller.View.DeckController.Hide();
			}
			// Hidden mode is on when the active row index is one of the match's closed rows, e.g.
			// closed rows {4} with row index 4 sets it true; SetChanged then notifies the deck's
			// observers.
			Controller.View.DeckController.Model.IsHiddenMode = Controller.Model.MatchSettings.ClosedRowsIndexArray.Contains(Controller.Model.ActiveRow.Index);
			Controller.View.DeckController.Model.SetChanged();
		}

		public virtual bool VerifyHandSelectionTurn(HandController handController)
		{
			// A hand may take a card only if it is neither completed nor blocked and holds fewer
			// than active row index + 1 cards, e.g. at row index 2 a hand with 2 cards passes and
			// one with 3 fails.
			bool isVerified = !handController.Model.IsCompleted &&
				!handController.Model.IsBlocked &&
				handController.Model.Cards.Count < Controller.Model.ActiveRow.Index + 1;
			if (!isVerified)
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WrongHandWarning);

				// On failure, collects the indexes of the user's hands still short of a card for
				// this row; only card count is checked here, and the indexes become the message's
				// arrow targets.
				List<int> indexes = new List<int>();
				for (int i = 0; i < Controller.View.UserCardPlayerController.Model.Hands.Length; i++)
				{
					var item = Controller.View.UserCardPlayerController.Model.Hands[i];
					if (item.Cards.Count < Controller.Model.ActiveRow.Index + 1)
					{
						indexes.Add(i);
					}
				}

				Controller.View.SelectHandMessageController.SetHandMessage(AppConfig.TextsConfig.Config.TutorialStrings.SelectSecondaryHandFirstLine,
					AppConfig.TextsConfig.Config.TutorialStrings.SelectSecondaryHandSecondLine, indexes.ToArray());
			}
			return isVerified;
		}

		public virtual InformationWindowController CreateTurnSkippedWindow()
		{
			// Returns the created window so the caller can act on it.
			return MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(
				new InformationWindowControllerParams(AppConfig.TextsConfig.Config.GameSceneStrings.SkipTurnCaption,
				AppConfig.TextsConfig.Config.GameSceneStrings.SkipTurnWarningText, true));
		}

		public virtual void SendReadyMessage()
		{
			Controller.SendReadyMessage();
		}

		public virtual void ToggleRemainingCardsPanel()
		{
			// Only opens the panel: if it is already on screen, nothing changes.
			if (!Controller.View.RemainingCardsPanelController.Model.IsOnScreen)
			{
				Controller.View.RemainingCardsPanelController.TogglePanel();
			}
		}

		public virtual GameResultWindowModel FormGameResultModel(GameOverMessage gameOverMessage)
		{
			// Each player's stats pair their profile with their highest hand from the game over
			// message, converted by HandRankTO.Convert.
			var userStatsModel = GameFactory.CreateGameResultUserStats(Controller.View.UserCardPlayerController.Model.Profile,
				HandRankTO.Convert(gameOverMessage.UserHighestHand));
			var opponentStatsModel = GameFactory.CreateGameResultUserStats(Controller.View.EnemyCardPlayerController.Model.Profile,
				HandRankTO.Convert(gameOverMessage.OpponentHighestHand));

			return new GameResultWindowModel(userStatsModel, opponentStatsModel, gameOverMessage, Controller.Model.MatchSettings,
				Controller.Model.MatchSettings.GameType, Controller.Model.GameSettings, true, Controller.Model.IsGameWithFriend,
				Controller.Model.MatchSettings.BuyIn);
		}

		public virtual void ShowWrongHandMessage(string firstLineText, string secondLineText, int[] activeArrows)
		{
			Controller.View.SelectHandMessageController.SetHandMessage(firstLineText, secondLineText, activeArrows);
		}

		public virtual void HideWrongHandMessage()
		{
			// Hides the message by deactivating its whole game object.
			Controller.View.SelectHandMessageController.gameObject.SetActive(false);
		}

		public virtual CardPlayerStrategy GetUserCardPlayerStrategy()
		{
			// A new strategy instance is returned on every call.
			return new UserCardPlayerStrategy();
		}

		public virtual CardPlayerStrategy GetOpponentCardPlayerStrategy()
		{
			return new EnemyCardPlayerStrategy();
		}
	}
	#endregion
}
