/*
 * Deals the opening cards one at a time, alternating between the two players and starting with
 * whoever has the first turn. Each card's deal animation, when it completes, calls DealCard again
 * through its async token, so the cards form a chain and never overlap. After
 * AppConfig.GameConfig.InitialCardAmount cards, DealDeck applies the buy-in bets when betting is
 * on, advances the active row and switches to the play state.
 */
using System;

using SyroLio.Core;

using PokerKO.Domain;
using PokerKO.Net.Messages;
using PokerKO.UI.Game.CardPlayer;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby.Components;

using UnityEngine;

namespace PokerKO.UI.Game.States
{
	public sealed class GameDealingState : GameState
	{
		private Card[] _playerInitialCards;
		private Card[] _opponentInitialCards;
		private int _currentCard;
		private CardPlayerController _currentPlayer;

		/// <summary>
		/// Reading this getter has a side effect: it returns the current player and flips to the
		/// other one. DealCard therefore reads it exactly once per card.
		/// </summary>
		private CardPlayerController CurrentPlayer
		{
			get
			{
				var result = _currentPlayer;
				_currentPlayer = _currentPlayer == Controller.View.UserCardPlayerController ? Controller.View.EnemyCardPlayerController : 
					Controller.View.UserCardPlayerController;
				return result;
			}
		}
		
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			// The `as` cast yields null for any other argument type, and the next field read then
			// throws.
			var dealingMessage = args[0] as DealingMessage;
			Controller.Strategy.OnCurrentRowIndexUpdated();
			_playerInitialCards = dealingMessage.PlayerCards;
			_opponentInitialCards = dealingMessage.OpponentCards;
			_currentCard = 0;
			_currentPlayer = Controller.Model.MatchSettings.PlayerFirstTurn ? Controller.View.UserCardPlayerController : 
				Controller.View.EnemyCardPlayerController;

			// A null command starts the chain. Every later call comes from the previous card's
			// responder.
			DealCard(null);
			Controller.View.UserCardPlayerController.SetHandButtonInteractableStatus(false);

			if (Controller.Model.IsGameWithFriend)
			{
				Controller.View.UserCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(true);
				Controller.View.EnemyCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(true);
				Controller.View.UserCardPlayerController.FriendsStatsPanelController.SetVictories(dealingMessage.PlayerWins);
				Controller.View.EnemyCardPlayerController.FriendsStatsPanelController.SetVictories(dealingMessage.OpponentWins);
			}
			else
			{
				Controller.View.UserCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(false);
				Controller.View.EnemyCardPlayerController.FriendsStatsPanelController.gameObject.SetActive(false);
			}
		}

		private void DealCard(StateCommand command)
		{
			// Stops the chain when the state was left while an animation was still in flight, for
			// example by a forfeit.
			if (!IsRunning)
			{
				return;
			}

			if (_currentCard == AppConfig.GameConfig.InitialCardAmount)
			{
				DealDeck();
				return;
			}
			var cardPlayerController = CurrentPlayer;
			var isPlayerCard = cardPlayerController == Controller.View.UserCardPlayerController;
			// Both players share one counter, so each pair of cards fills the same hand slot on
			// both sides. Cards 0 and 1 go to hand 0 and cards 2 and 3 go to hand 1. For example,
			// _currentCard 5 uses index 2.
			var handController = cardPlayerController.HandControllers[_currentCard / 2];
			var card = isPlayerCard ? _playerInitialCards[_currentCard / 2] : _opponentInitialCards[_currentCard / 2];
			cardPlayerController.DealInitialCard(Controller, handController, GameFactory.CreateCardModel(card, isPlayerCard)).AsyncToken
				.AddResponder(new Responder<StateCommand>(DealCard));
			_currentCard++;
		}

		private void DealDeck()
		{
			if (!IsRunning)
			{
				return;
			}

			if (Controller.Model.MatchSettings.IsBettingEnabled)
			{
				// For example, a BuyIn of 500 at 100 chips per experience point shows 5 temporary
				// experience.
				Controller.View.TopPanelInfo.AddTemporaryExperience(Controller.Model.MatchSettings.BuyIn / 
					AppConfig.ExperienceConfig.Config.BuyInChipsPerExperiencePoint);
				Controller.View.PrizeController.UpdatePrize();
				Controller.View.UserCardPlayerController.RaiseBet(Controller.Model.MatchSettings.BuyIn, false, true);
				Controller.View.EnemyCardPlayerController.RaiseBet(Controller.Model.MatchSettings.BuyIn, false, true);

				Controller.View.UserCardPlayerController.VisualiseBuyInBet(Controller);
				Controller.View.EnemyCardPlayerController.VisualiseBuyInBet(Controller);
			}
			// raise current row index
			Controller.Model.ActiveRow.Index++;
			// The row index is advanced whether or not betting is on, before play begins.
			Controller.Strategy.ApplyPlayState();
		}
	}
}
