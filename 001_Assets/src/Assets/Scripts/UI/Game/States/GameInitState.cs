/*
 * Sets up a new match: it builds the scene model from the player profile and the given
 * MatchSettings, then gives the models and strategies to both card players, the deck, the betting
 * and prize panels and the top info bar. It picks table and deck art by game type and preloads the
 * popup windows. It asks the server for the opening cards and waits for the Dealing event, which
 * hands the message to the dealing state. A failed request reconnects when there is no response,
 * or returns to the lobby on an invalid game id.
 */
using System;
using System.Collections.Generic;

using SyroLio.Core;
using SyroLio.UI;

using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Submenus;

using UnityEngine;

namespace PokerKO.UI.Game.States
{
	public class GameInitState : GameState
	{
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			MonoSingleton<PopUpController>.Instance.CloseAllWindows();
			var matchSettings = (MatchSettings)args[0];
			var playerProfile = AppModel.Instance.PlayerProfile;
			// The new model has to exist first, because every later line reads its ActiveRow or
			// MatchSettings.
			Controller.Model = new GameSceneModel(playerProfile, GameFactory.CreateActiveRow(), 
				matchSettings, AppModel.Instance.GameSettings);
			Controller.View.TopPanelInfo.Model = playerProfile;
			// Each player gets both a strategy and a card-player model. Both models are built on
			// the same ActiveRow, and the flag marks the user side as true.
			Controller.View.UserCardPlayerController.Strategy = Controller.Strategy.GetUserCardPlayerStrategy();
			Controller.View.EnemyCardPlayerController.Strategy = Controller.Strategy.GetOpponentCardPlayerStrategy();
			Controller.View.UserCardPlayerController.Model = GameFactory.CreateCardPlayerModel(Controller.Model.ActiveRow, playerProfile,
				Controller.Model.MatchSettings, true);
			Controller.View.EnemyCardPlayerController.Model = GameFactory.CreateCardPlayerModel(Controller.Model.ActiveRow,
				Controller.Model.MatchSettings.OpponentProfile, Controller.Model.MatchSettings, false);
			Controller.View.JokerController.Model = playerProfile;
			Controller.View.TopPanelInfo.Model = playerProfile;
			Controller.View.PrizeController.gameObject.SetActive(Controller.Model.MatchSettings.IsBettingEnabled);
			Controller.View.RemainingCardsPanelController.gameObject.SetActive(true);
			var deckModel = new DeckModel(GameFactory.CreateRemainingCardsModel());
			Controller.View.DeckController.Model = deckModel;
			var bettingModel = new BettingModel(Controller.Model.MatchSettings);
			// Incoming challenges are turned off for the match, and the panel gets the shared
			// model so it reflects that.
			AppModel.Instance.IncomingChallenges.CanAcceptChallenges = false;
			Controller.View.GameSceneIncomingChallengeController.Model = AppModel.Instance.IncomingChallenges;
			// The same BettingModel instance is given to both the betting and prize controllers,
			// so they share one state.
			Controller.View.BettingController.Model = bettingModel;
			Controller.View.PrizeController.Model = bettingModel;

			// Tournament types load art named from a format with the game type. All other types
			// use the default name.
			var tableBackgroundName = Controller.Model.MatchSettings.GameType.IsTournament() ?
				string.Format(AppConfig.StringsConfig.kTableBackgroundNameFormat, Controller.Model.MatchSettings.GameType) :
				AppConfig.StringsConfig.kDefaultTableBackgroundNameFormat;
			Controller.View.TableBackground.sprite = Resources.Load<Sprite>(tableBackgroundName);

			var deckVisualSpriteName = Controller.Model.MatchSettings.GameType.IsTournament() ?
				string.Format(AppConfig.StringsConfig.kDeckVisualNameFormat, Controller.Model.MatchSettings.GameType) :
				AppConfig.StringsConfig.kDefaultDeckVisualNameFormat;
			Controller.View.DeckVisual.Image.sprite = Resources.Load<Sprite>(deckVisualSpriteName);

			// The cards arrive as a separate Dealing event, not in the request's response, so the
			// success handler has nothing to do.
			MonoSingleton<PokerApp>.Instance.RequestInitialCards(Controller.Model.IsGameWithFriend)
				.AddResponder(new Responder<PokerRemoteCommand>(OnRequestInitialCardsSuccess, OnRequestInitialCardsFault));
			MonoSingleton<PokerApp>.Instance.Dealing += OnReceivedCards;

			// Preloads these window types onto the scene canvas for later use.
			MonoSingleton<PopUpController>.Instance.LoadPopUps(Controller.View.Canvas, new List<Type>() { typeof(LobbySettingsSubMenu), typeof(LobbyStoreSubMenu),
				typeof(InformationWindowController), typeof(HandRankInfoSubMenu), typeof(VerificationWindowController), typeof(NormalGameResultWindowController),
				typeof(TournamentGameResultWindowController), typeof(LevelUpWindowController), typeof(LevelUpWithTournamentWindowController) });
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Detaches the handler in case the state ends before any dealing message arrives.
			MonoSingleton<PokerApp>.Instance.Dealing -= OnReceivedCards;
		}

		private void OnRequestInitialCardsSuccess(PokerRemoteCommand obj)
		{
		}

		private void OnRequestInitialCardsFault(PokerRemoteCommand obj)
		{
			// Unlike the other fault handlers, this one does not check that the game scene is
			// still current.
			if (obj.Response == null || obj.Response.ReturnCode == PokerReturnCode.InvalidGameId)
			{
				if (obj.Response == null)
				{
					MonoSingleton<PokerApp>.Instance.Connect();
				}
				else
				{
					UIManager.Load(typeof(LobbySceneController));
				}
			}
		}

		private void OnReceivedCards(DealingMessage dealingMessage)
		{
			// Unsubscribing first means only the first dealing message moves the game into the
			// dealing state.
			MonoSingleton<PokerApp>.Instance.Dealing -= OnReceivedCards;
			Controller.Strategy.ApplyDealingState(dealingMessage);
		}
	}
}
