/*
 * Plays the showdown after a game ends, hand by hand, and then hands off to the result state.
 * OnStart locks the lobby, store and settings buttons, closes open windows and sends Ready to the
 * server. It starts at once if a GameOverMessage is passed in args, and otherwise waits for the
 * GameOver event. The opponent's revealed cards are copied into the hand models. _currentHand then
 * walks the hands, and each step flips hidden cards, reveals both ranks in parallel, marks the
 * winner and loser, and waits before the next hand. After the last hand comes an optional
 * draw-card tie-break and the perfect-victory animation. A scheduled poll then waits for every
 * flying-experience animation before the win or loss sound and the strategy's result state.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Commands;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.States
{
	[PublicAPI]
	public class GameShowDownState: GameState
	{
		/// <summary>
		/// Shown on both players' helpers when the message carries a DrawResult.
		/// </summary>
		private const String kTieGameText = "Tie game";
		
		/// <summary>
		/// Seconds passed to TimeCommand: the pause before dealing draw cards, and the minimum
		/// length of the deal itself.
		/// </summary>
		private const float kDrawCardsWaitTime = 1f;
		/// <summary>
		/// Pause between finishing one hand and revealing the next.
		/// </summary>
		private const float kWaitTimeBetweenPlayers = 0.3f;
		/// <summary>
		/// Pause after the victory or loss feedback before the result state is applied.
		/// </summary>
		private const float kWaitTimeBeforeResultScreen = 1.5f;
		
		
		/// <summary>
		/// Index of the hand being revealed. OnRevealRankFinished increments it, and reaching
		/// AppConfig.GameConfig.MaxHands ends the reveal loop.
		/// </summary>
		private int _currentHand;
		private GameOverMessage _gameOverMessage;
		/// <summary>
		/// Flying-experience commands still running. OnScheduledUpdate holds the final step back
		/// until this list is empty.
		/// </summary>
		private List<StateCommand> _flyExperienceCommands = new List<StateCommand>();
		
		/// <summary>
		/// Evaluated on each access, so it always follows the current value of _currentHand.
		/// </summary>
		private HandController PlayerHand
		{
			get { return Controller.View.UserCardPlayerController.HandControllers[_currentHand]; }
		}
		
		private HandController OpponentHand
		{
			get { return Controller.View.EnemyCardPlayerController.HandControllers[_currentHand]; }
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			
			Controller.View.LobbyButton.interactable = false;
			Controller.View.TopPanelInfo.StoreButtonController.StoreSubMenuButton.interactable = false;
			Controller.View.SettingsSubMenu.interactable = false;
			
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			// Success is ignored; only a fault is acted on, in OnReadyFault.
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.Ready).AddResponder(new Responder<PokerRemoteCommand>(OnReadySuccess, OnReadyFault));

			// With no message in args, the GameOver event subscribed by the base state later
			// reaches the override below.
			if (args != null && args.Length > 0)
			{
				_gameOverMessage = args[0] as GameOverMessage;
				OnGameOver(_gameOverMessage);
			}
		}

		/// <summary>
		/// Polls until every flying-experience command has removed itself, rescheduling 0.1 s later
		/// each time, then starts the victory or loss step.
		/// </summary>
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			
			if (_flyExperienceCommands.Count == 0)
			{
				ApplyVictoryExperience();
			}
			else
			{
				ScheduleUpdate(0.1f, false);
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			UnscheduleUpdate();
		}

		protected override void OnGameOver(GameOverMessage gameOverMessage)
		{
			// Does not call the base handler, so the state is not switched; it stores the message
			// and starts the reveal.
			MonoSingleton<PokerApp>.Instance.GameOver -= OnGameOver;
			_gameOverMessage = gameOverMessage;
			OnShowDownStateInitiated();
		}
		
		protected virtual void ShowFlyingExperience(HandRank handRank)
		{
			// The experience flies from the current user hand's rank indicator toward the top
			// panel.
			var startPoint = Controller.View.UserCardPlayerController.HandControllers[_currentHand].HandRankIndicator.transform.position;
			var flyExperienceCommand = Controller.StateMachine.Execute <FlyExperienceCommand>(
				new object[]
				{
					new FlyExperienceCommandParams(startPoint, Controller.View.Canvas.transform,
												Controller.View.TopPanelInfo, handRank.Type)
				});
			_flyExperienceCommands.Add(flyExperienceCommand);
			// When the command finishes it removes itself from the list, which lets the poll in
			// OnScheduledUpdate proceed.
			flyExperienceCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnFlyExperienceCommandFinished));
		}
		
		private void OnReadySuccess(PokerRemoteCommand obj)
		{
			
		}

		private void OnReadyFault(PokerRemoteCommand obj)
		{
			// Acts only while the game scene is current. With no response at all it reconnects,
			// and with GameHasEnded it returns to the lobby; any other fault is ignored.
			if (UIManager.CurrentSceneController is GameSceneController && (obj.Response == null || obj.Response.ReturnCode == PokerReturnCode.GameHasEnded))
			{
				if (obj.Response == null)
				{
					MonoSingleton<PokerApp>.Instance.Connect();
				}
				else
				{
					Debug.Log(String.Format("GameShowDownState.OnReadyFault, response = {0}", JSonSerializer.Serialize(obj.Response, true)));
					UIManager.Load(typeof (LobbySceneController));
				}	
			}
		}

		private void OnShowDownStateInitiated()
		{
			// Each revealed card replaces the opponent card at its HandIndex and CardIndex. IsOpen
			// follows whether the old card was visible, so cards that were hidden stay closed
			// until RevealHiddenCards flips them.
			foreach (var revealedCard in _gameOverMessage.Cards)
			{
				var cardModel = Controller.View.EnemyCardPlayerController.HandControllers[revealedCard.HandIndex].Model.Cards[revealedCard.CardIndex];
				var isCardHidden = cardModel.IsHidden;
				cardModel.Card = revealedCard.Card;
				cardModel.Card.IsOpen = !isCardHidden;
				cardModel.SetChanged();
			}
			
			// Ranks are recomputed only after every revealed card is in place.
			foreach (var hand in Controller.View.EnemyCardPlayerController.HandControllers)
			{
				hand.Model.UpdateRank();
			}
			
			// Takes a StateCommand because it is also the responder of the wait between hands; the
			// first call has none to pass.
			RevealHiddenCards(null);
		}
			
		private void RevealHiddenCards(StateCommand command)
		{
			// Every hand has been shown, so the reveal moves on to the tie-break or the finishing
			// animations.
			if (_currentHand == AppConfig.GameConfig.MaxHands)
			{
				FinishRevealingRanks();
				return;
			}
			
			// Only the user's card decides: at each index where it is hidden, both the user's and
			// the opponent's card at that index are flipped.
			for (int currentCard = 0; currentCard < AppConfig.GameConfig.MaxCardsInHand; currentCard++)
			{
				var userCard = Controller.View.UserCardPlayerController.HandControllers[_currentHand].Cards[currentCard];
				var opponentCard = Controller.View.EnemyCardPlayerController.HandControllers[_currentHand].Cards[currentCard];

				if (!userCard.Model.IsHidden)
				{
					continue;
				}
				
				RevealCard(userCard, opponentCard);
			}
			
			RevealRank();
		}
		
		private void FinishRevealingRanks()
		{
			if (_gameOverMessage.DrawResult != null)
			{
				DrawGameShowdown();
				return;
			}
			
			ApplyFinishUpAnimations(null);
		}
		
		private void RevealCard(CardController userCard, CardController opponentCard)
		{
			Controller.StateMachine.Execute<CardRevealingCommand>(
				new object[]
				{
					new CardRevealingCommandParams(userCard.Model, userCard.transform)
				});
			Controller.StateMachine.Execute<CardRevealingCommand>(
				new object[]
				{
					new CardRevealingCommandParams(opponentCard.Model, opponentCard.transform)
				});
		}


		private void RevealRank()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.CardRevealing, false);
			// Only the user's hand is checked for the royal flush analytics event.
			if (PlayerHand.Model.Rank.Type == HandRankType.RoyalFlush)
			{
				MonoSingleton<AmazonAnalyticsController>.Instance.RoyalFlush();
				MonoSingleton<FirebaseAnalyticsController>.Instance.RoyalFlush();
			}
			
			StateCommand firstRankCommand;
			StateCommand secondRankCommand;
			
			// A result of 1 means the user's hand wins and -1 the opponent's; any other value,
			// such as a tie, reveals both hands as losers, so both are eliminated.
			if (PlayerHand.IsBetterHand(OpponentHand) == 1)
			{
				firstRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(PlayerHand.HandRankIndicator, true, PlayerHand.Model)
					});
				firstRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnWinnerHandRevealed(PlayerHand, true);
					}));

				secondRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(OpponentHand.HandRankIndicator, false, OpponentHand.Model)
					});
				secondRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnLoserHandRevealed(OpponentHand, false);
					}));
			}
			else if (PlayerHand.IsBetterHand(OpponentHand) == -1)
			{
				firstRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(PlayerHand.HandRankIndicator, false, PlayerHand.Model)
					});
				firstRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnLoserHandRevealed(PlayerHand, true);
					}));

				secondRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(OpponentHand.HandRankIndicator, true, OpponentHand.Model)
					});
				secondRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnWinnerHandRevealed(OpponentHand, false);
					}));
			}
			else
			{
				firstRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(PlayerHand.HandRankIndicator, false, PlayerHand.Model)
					});
				firstRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnLoserHandRevealed(PlayerHand, true);
					}));

				secondRankCommand = Controller.StateMachine.Execute<RankRevealingCommand>(
					new object[]
					{
						new RankRevealingCommandParams(OpponentHand.HandRankIndicator, false, OpponentHand.Model)
					});
				secondRankCommand.AsyncToken.AddResponder(new Responder<StateCommand>(c =>
					{
						OnLoserHandRevealed(OpponentHand, false);
					}));
			}

			// Both rank reveals run in parallel; OnRevealRankFinished fires once the parallel
			// command completes.
			Controller.StateMachine
			          .Execute<ParallelStateCommand>(new object[] {firstRankCommand, secondRankCommand})
			          .AsyncToken.AddResponder(new Responder<StateCommand>(OnRevealRankFinished));
		}
		
		/// <summary>
		/// Greys out the hand and its rank indicator and marks the model eliminated; the lost sound
		/// plays only for the user's own hand.
		/// </summary>
		private static void OnLoserHandRevealed(HandController loserHand, bool isUserHand)
		{
			loserHand.SetLoserHand();
			loserHand.HandRankIndicator.SetLoserHand(loserHand.Model);
			loserHand.Model.IsEliminated = true;
			loserHand.Model.SetChanged();
			if (isUserHand)
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HandLost, false);
			}
		}

		private void OnWinnerHandRevealed(HandController winnerHand, bool isUserHand)
		{
			winnerHand.SetWinnerHand();
			if (isUserHand)
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HandWon, false);
			}
		}

		private void OnRevealRankFinished(StateCommand command)
		{
			// Only the user's hand can earn flying experience, when IsHighRank passes for the
			// configured FirstHighRankHandType.
			HandRank handRank = Controller.View.UserCardPlayerController.HandControllers[_currentHand].Model.Rank;
			if (handRank.IsHighRank(AppConfig.ExperienceConfig.FirstHighRankHandType))
			{
				ShowFlyingExperience(handRank);
				
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.NiceHand, false);
			}

			// Advances before waiting, so the RevealHiddenCards call after the pause handles the
			// next hand or finishes the loop.
			_currentHand++;
			Controller.StateMachine.Execute<TimeCommand>(new object[] {kWaitTimeBetweenPlayers})
			          .AsyncToken.AddResponder(new Responder<StateCommand>(RevealHiddenCards));
		}
		
		private void OnFlyExperienceCommandFinished(StateCommand command)
		{
			_flyExperienceCommands.Remove(command);
		}
			
		private void WaitBeforeResult()
		{
			Controller.StateMachine.Execute<TimeCommand>(new object[] {kWaitTimeBeforeResultScreen})
				  .AsyncToken.AddResponder(new Responder<StateCommand>(ApplyResultState));
		}
		
		private void DrawGameShowdown()
		{
			// Guard against a missing DrawResult, which the code below reads without a null check.
			if (_gameOverMessage.DrawResult == null) return;
			
			Controller.View.UserCardPlayerController.MainHelperController.EnqueueMessage(kTieGameText);
			Controller.View.EnemyCardPlayerController.MainHelperController.EnqueueMessage(kTieGameText);
			
			Controller.StateMachine.Execute<TimeCommand>(new object[] {kDrawCardsWaitTime})
				  .AsyncToken.AddResponder(new Responder<StateCommand>(DealDrawCards));
		}

		private void DealDrawCards(StateCommand command)
		{
			// Both draw cards and a plain wait run in parallel, so this step lasts at least
			// kDrawCardsWaitTime even if the deals are quicker.
			var userDrawCommand = Controller.View.UserCardPlayerController.DealDrawCard(_gameOverMessage.DrawResult.Player);
			var opponentDrawCommand = Controller.View.EnemyCardPlayerController.DealDrawCard(_gameOverMessage.DrawResult.Opponent);
			var waitCommand = Controller.StateMachine.Execute<TimeCommand>(new object[] { kDrawCardsWaitTime });
			
			Controller.StateMachine.Execute<ParallelStateCommand>(new object[] { userDrawCommand, opponentDrawCommand, waitCommand })
			          .AsyncToken.AddResponder(new Responder<StateCommand>(OnDrawGameShowdownFinished));
		}

		private void OnDrawGameShowdownFinished(StateCommand command)
		{
			// The winner's draw card glows and the loser's is marked inactive, followed by a
			// one-second pause.
			if (_gameOverMessage.DrawResult.IsUserVictory)
			{
				Controller.View.UserCardPlayerController.DrawCardGlow.SetActive(true);
				Controller.View.EnemyCardPlayerController.DrawCard.Model.IsInactive = true;
				Controller.View.EnemyCardPlayerController.DrawCard.Model.SetChanged();
			}
			else
			{
				Controller.View.EnemyCardPlayerController.DrawCardGlow.SetActive(true);
				Controller.View.UserCardPlayerController.DrawCard.Model.IsInactive = true;
				Controller.View.UserCardPlayerController.DrawCard.Model.SetChanged();
			}

			Controller.StateMachine.Execute<TimeCommand>(new object[] {1f})
					  .AsyncToken.AddResponder(new Responder<StateCommand>(ApplyFinishUpAnimations));
		}

		private void ApplyFinishUpAnimations(StateCommand command)
		{
			if (_gameOverMessage.IsPerfectVictory)
			{
				Controller.View.PerfectVictoryController.Animate();
			}
			
			// Starts the poll in OnScheduledUpdate, which waits for any flying experience still in
			// the air.
			ScheduleUpdate(0f, false);
		}

		private void ApplyVictoryExperience()
		{
			if (_gameOverMessage.IsVictory)
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.GameWon, false);
				
				if (_gameOverMessage.IsPerfectVictory)
				{
					// On a perfect win the extra experience is added to the top panel first, and
					// WaitBeforeResult runs as its completion callback.
					Controller.View.TopPanelInfo.AddTemporaryExperience(AppConfig.ExperienceConfig.Config.ExperienceForPerfectWin, WaitBeforeResult);
				}
				else
				{
					WaitBeforeResult();
				}
			}
			else
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.GameLost, false);
				WaitBeforeResult();
			}
		}
		
		private void ApplyResultState(StateCommand command)
		{
			// Hides the blocker and stops the perfect-victory animation before the strategy
			// switches to the result state.
			UIManager.HideBlocker();
			Controller.View.PerfectVictoryController.FinishAnimations();
			Controller.Strategy.ApplyResultState(_gameOverMessage);
		}
	}
}
