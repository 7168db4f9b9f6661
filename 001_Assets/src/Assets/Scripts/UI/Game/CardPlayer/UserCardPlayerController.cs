/*
 * Drives the local user's side of the table. It supplies user-worded helper texts, shows chat
 * phrases and smileys picked in the chat panel as the user's own chat messages, and starts the
 * state-machine commands for bet, normal-hand and elimination-hand selection. A card reaches a
 * hand in one of two ways: through the base animated deal, preceded by the dealing and put sounds,
 * or through DealDraggedHandTurnCard, which adds a dragged card straight to the hand model.
 */
using System;
using System.Linq;
using SyroLio.Core;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Chat;
using PokerKO.Net.Messages.Turn;
using PokerKO.UI.Components;
using PokerKO.UI.Game.Commands;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer
{
	public sealed class UserCardPlayerController: CardPlayerController
	{
		[SerializeField]
		private ChatPanelController _chatPanelController;

		public ChatPanelController ChatPanelController
		{
			get { return _chatPanelController; }
		}

		protected override string HelperBetTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YouBet; }
		}

		protected override string HelperCheckTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YouCheck; }
		}

		protected override string HelperCallTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YourOpponentCalled; }
		}

		protected override string HelperRaiseTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YouRaise; }
		}

		protected override string HelperFoldTextFormat
		{
			get { return AppConfig.TextsConfig.Config.GameSceneStrings.YouFolded; }
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Paired with the unsubscriptions in OnReleaseResources. Without those, the chat panel
			// would keep calling this controller after it is released.
			_chatPanelController.ChatPhraseUsed += OnChatPhraseUsed;
			_chatPanelController.SmilyFaceUsed += OnSmilyFaceUsed;
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_chatPanelController.ChatPhraseUsed -= OnChatPhraseUsed;
			_chatPanelController.SmilyFaceUsed -= OnSmilyFaceUsed;			
		}

		public override SyroLio.Core.StateCommand DealHandTurnCard(GameSceneController sceneController, HandController hand, CardModel card)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.InitialCardDealing);
			SoundManager.Instance.PlayEffect(SoundEffect.PlayerCardPut);
			return base.DealHandTurnCard(sceneController, hand, card);
		}

		public void DealDraggedHandTurnCard(HandController hand, CardModel card)
		{
			SoundManager.Instance.PlayEffect(SoundEffect.PlayerCardPut);
			// A dragged card does not go through DealHandTurnCard, so it is logged as used and
			// added to the hand model here instead.
			DeckController.LogUsedCard(card);
			
			hand.Model.AddCard(card);
			hand.Model.SetChanged();
			// Records which hand got the card, then marks the player model changed so that its
			// observers see the new LastTurnHandIndex.
			Model.LastTurnHandIndex = ArrayUtils.IndexOf(HandControllers, hand);
			Model.SetChanged();
		}

		public CardPlayerEliminationHandSelectionCommand PerformEliminationHandSelection(CardPlayerController enemyController, int turnRemainingDuration)
		{
            // Starts an elimination pick against the enemy's hands. The remaining turn time is
            // passed on in milliseconds.
            return StateMachine.Execute<CardPlayerEliminationHandSelectionCommand>(this, enemyController, turnRemainingDuration);			
		}

		public CardPlayerBetSelectionCommand PerformBetSelection(GameSceneController sceneController, int turnRemainingDuration)
		{
			return StateMachine.Execute<CardPlayerBetSelectionCommand>(this, sceneController, turnRemainingDuration);
		}

		public CardPlayerHandSelectionCommand PerformNormalHandSelection(GameSceneController sceneController, int turnRemainingDuration)
		{
			return StateMachine.Execute<CardPlayerHandSelectionCommand>(this, sceneController, turnRemainingDuration);
		}

		private void OnSmilyFaceUsed(SmileyFaceType obj)
		{
			ShowChatMessage(obj);
		}

		private void OnChatPhraseUsed(ChatPhraseType obj)
		{
			ShowChatMessage(obj);
		}
	}
}
