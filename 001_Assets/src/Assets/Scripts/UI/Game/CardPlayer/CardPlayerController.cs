/*
 * The model drives the view. Applying a CardPlayerModel gives each hand controller its matching
 * hand model and the profile panel its profile, and later changes mark every hand changed. Card,
 * bet and chat methods update the models and return StateCommands run on this player's own
 * StateMachine, which the scene controller can chain or wait on; TerminateCommands and releasing
 * the component stop everything still running. Selections on any hand are forwarded through
 * HandSelected. The deck is found through the parent GameSceneView, or by a scene-wide search when
 * there is none.
 */
using System;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.Domain;
using PokerKO.Net.Messages.Chat;
using PokerKO.UI.Game.CardPlayer.Strategies;
using PokerKO.UI.Game.Commands;
using PokerKO.UI.Game.Components;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer
{
	/// <summary>
	/// One side of the table: its five hands, the profile panel, the helper messages, the chat bubbles, the draw card
	/// and the bet chips. Deals cards into its hands, visualises its bets and runs its turn commands
	/// (on its own state machine, so that TerminateCommands stops them all).
	/// </summary>
	public abstract class CardPlayerController : MGComponentWithModel<CardPlayerModel>, IStateMachineContainer
	{
		#region Serialized Fields

		/// <summary>
		/// The initializer sizes the array from the configured hand count, but Unity replaces it
		/// with the serialized contents.
		/// </summary>
		[SerializeField]
		private HandController[] _handControllers = new HandController[AppConfig.GameConfig.MaxHands];

		[SerializeField]
		private PlayerProfilePanelController _profilePanelController;

		[SerializeField]
		private HelperController _mainHelperController;

		[SerializeField]
		private FriendsStatsPanelController _friendsStatsPanelController;

		[SerializeField]
		private CardController _drawCard;

		[SerializeField]
		private GameObject _drawCardGlow;

		[SerializeField]
		private Transform _chatBubbleSpot;

		[SerializeField]
		private Transform _betChips;

		[SerializeField]
		private Transform _betMountPoint;

		#endregion

		#region Events

		public event Action<HandController, bool> HandSelected;

		#endregion

		#region Fields

		/// <summary>
		/// Created in the constructor with this as container. Next is empty, so a finished command
		/// starts nothing here.
		/// </summary>
		public readonly SyroLio.Core.StateMachine StateMachine;

		private GameSceneView _sceneView;

		#endregion

		protected CardPlayerController()
		{
			StateMachine = new SyroLio.Core.StateMachine(this);
		}

		#region Properties

		public HandController[] HandControllers
		{
			get { return _handControllers; }
		}

		public PlayerProfilePanelController ProfilePanelController
		{
			get { return _profilePanelController; }
		}

		public HelperController MainHelperController
		{
			get { return _mainHelperController; }
		}

		public FriendsStatsPanelController FriendsStatsPanelController
		{
			get { return _friendsStatsPanelController; }
		}

		public CardController DrawCard
		{
			get { return _drawCard; }
		}

		public GameObject DrawCardGlow
		{
			get { return _drawCardGlow; }
		}

		/// <summary>
		/// Must be set before DealInitialCard or DealHandTurnCard, which call it directly.
		/// </summary>
		public CardPlayerStrategy Strategy { get; set; }

		// The deck of the table this player sits at (the scene's, shared by both players).
		public DeckController DeckController
		{
			// Falls back to searching the whole scene when no GameSceneView parent exists.
			get { return null != SceneView ? SceneView.DeckController : FindObjectOfType<DeckController>(); }
		}

		public GameObject GameObject
		{
			get { return gameObject; }
		}

		protected abstract string HelperBetTextFormat { get; }

		protected abstract string HelperCheckTextFormat { get; }

		protected abstract string HelperCallTextFormat { get; }

		protected abstract string HelperRaiseTextFormat { get; }

		protected abstract string HelperFoldTextFormat { get; }

		/// <summary>
		/// Cached after the first successful lookup; while none is found, each access searches
		/// again.
		/// </summary>
		private GameSceneView SceneView
		{
			get
			{
				if (null == _sceneView)
				{
					_sceneView = GetComponentInParent<GameSceneView>();
				}
				return _sceneView;
			}
		}

		#endregion

		#region MGComponent overrides

		protected override void OnStart()
		{
			base.OnStart();
			// Subscribes to every hand; OnReleaseResources removes the same handler.
			foreach (var handController in _handControllers)
			{
				handController.HandSelected += OnHandSelected;
			}
			_drawCardGlow.SetActive(false);
			_betChips.gameObject.SetActive(false);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			foreach (var handController in _handControllers.Where(h => null != h))
			{
				handController.HandSelected -= OnHandSelected;
			}
			// Stops commands still running, such as flying chips or chat bubbles, when the
			// component is released.
			StateMachine.TerminateCommands();
		}

		protected override void OnApplyModel(CardPlayerModel model)
		{
			base.OnApplyModel(model);
			if (null == model)
			{
				return;
			}

			for (var i = 0; i < _handControllers.Length; i++)
			{
				// Hand slots beyond the model's hands get a null model; for example, five
				// controllers and three hand models leave the last two empty.
				_handControllers[i].Model = i < model.Hands.Length ? model.Hands[i] : null;
			}
			_profilePanelController.Model = model.Profile;
			// Clears the draw card from an earlier match.
			_drawCard.Model = null;
		}

		protected override void OnModelChanged(CardPlayerModel model)
		{
			foreach (var hand in model.Hands)
			{
				// Marks each hand changed, so the hand views refresh together with the player
				// model.
				hand.SetChanged();
			}
		}

		#endregion

		#region IStateMachineContainer

		public void Next(StateCommand previousState)
		{
		}

		#endregion

		#region Cards

		public StateCommand DealInitialCard(GameSceneController sceneController, HandController hand, CardModel card)
		{
			PutCard(hand, card);
			// The initial deal passes true to the strategy and leaves LastTurnHandIndex unchanged,
			// unlike a turn card.
			return Strategy.DealCard(sceneController, this, hand.GetLastCard().transform, true);
		}

		public virtual StateCommand DealHandTurnCard(GameSceneController sceneController, HandController hand, CardModel card)
		{
			PutCard(hand, card);
			// Records the hand's position in _handControllers, so RevertLastHandTurn can take this
			// card back.
			Model.LastTurnHandIndex = ArrayUtils.IndexOf(_handControllers, hand);
			Model.SetChanged();
			return Strategy.DealCard(sceneController, this, hand.GetLastCard().transform);
		}

		// Takes back the card of the last hand turn (the turn the server skipped) and gives it back.
		public CardModel RevertLastHandTurn()
		{
			var hand = _handControllers[Model.LastTurnHandIndex].Model;
			// An empty hand gives null; otherwise its last card is removed and also dropped from
			// the deck's record of cards on the table.
			if (0 == hand.Cards.Count)
			{
				return null;
			}

			var card = hand.Cards[hand.LastCardIndex];
			hand.Cards.RemoveAt(hand.LastCardIndex);
			hand.SetChanged();
			DeckController.Model.RemainingCardsModel.RemoveCardFromTable(card);
			DeckController.Model.RemainingCardsModel.SetChanged();
			return card;
		}

		// The extra card of a tied game: flies from the deck face down and turns over.
		public StateCommand DealDrawCard(Card card)
		{
			// The second argument is true only on the user's own side.
			var cardModel = GameFactory.CreateCardModel(card, this is UserCardPlayerController);
			cardModel.Card.IsOpen = false;
			cardModel.IsInactive = false;
			_drawCardGlow.SetActive(false);
			_drawCard.Model = cardModel;

			var flyCommand = DeckController.ExecuteFlyCardCommand(new FlyCardCommandParams(_drawCard.transform, DeckController.DeckMountPoint, _drawCard.transform));
			var revealCommand = StateMachine.Execute<CardRevealingCommand>(new CardRevealingCommandParams(cardModel, _drawCard.transform));
			// Both commands are passed to one ParallelStateCommand, which is returned to the
			// caller.
			return StateMachine.Execute<ParallelStateCommand>(flyCommand, revealCommand);
		}

		public StateCommand EliminateEnemyHand(CardPlayerController enemyController, int handIndex)
		{
			var hand = enemyController.HandControllers[handIndex];
			hand.Model.IsEliminated = true;
			hand.Model.IsActiveElimination = false;
			hand.Model.SetChanged();
			// Only the model changes here; the zero-length TimeCommand gives the caller a command
			// to chain.
			return StateMachine.Execute<TimeCommand>(0f);
		}

		public StateCommand ExecuteFlyCardCommand(FlyCardCommandParams commandParams)
		{
			return StateMachine.Execute<FlyCardCommand>(commandParams);
		}

		public void SetEliminationState(bool isActive)
		{
			foreach (var hand in _handControllers.Select(h => h.Model).Where(h => null != h))
			{
				// Hands that are already eliminated never become active elimination targets.
				hand.IsActiveElimination = isActive && !hand.IsEliminated;
				hand.SetChanged();
			}
		}

		public void SetHandButtonInteractableStatus(bool isInteractable)
		{
			foreach (var hand in _handControllers.Select(h => h.Model).Where(h => null != h))
			{
				hand.IsNonInteractable = !isInteractable;
				hand.SetChanged();
			}
		}

		private void PutCard(HandController hand, CardModel card)
		{
			// The card is logged with the deck before it is added to the hand.
			DeckController.LogUsedCard(card);
			hand.Model.AddCard(card);
			hand.Model.SetChanged();
		}

		#endregion

		#region Bets

		// Takes the amount from the player's chips and says what the bet was (the buy-in says nothing).
		public void RaiseBet(int amount, bool isFold, bool isBuyIn = false)
		{
			// Chips are taken only for a positive amount that is not a fold; a buy-in then returns
			// with no helper text.
			if (!isFold && amount > 0)
			{
				Model.RaiseBet(amount);
				Model.Profile.SetChanged();
			}

			if (isBuyIn)
			{
				return;
			}

			var previousBets = null != SceneView ? SceneView.BettingController.Model.BetResults : null;
			// lastRaise is the highest bet result so far, or 0 with no scene view or no bets.
			var lastRaise = null != previousBets && previousBets.Count > 0 ? previousBets.Max() : 0;
			var buyIn = Model.MatchSettings.BuyIn;
			string text;
			if (isFold)
			{
				text = HelperFoldTextFormat;
			}
			else if (amount > 0)
			{
				// A positive amount gives the raise text when someone has already bet, otherwise
				// the bet text, with the amount formatted by thousands.
				text = string.Format(lastRaise > 0 ? HelperRaiseTextFormat : HelperBetTextFormat, UIService.FormatNumberByThousands(amount));
			}
			else if (lastRaise > 0)
			{
				// The call amount is the highest bet result times the buy-in; for example, a
				// result of 2 with a buy-in of 500 shows 1000, formatted.
				text = string.Format(HelperCallTextFormat, UIService.FormatNumberByThousands(lastRaise * buyIn));
			}
			else
			{
				// The check format gets an empty argument and the result is trimmed, so a
				// placeholder at either end leaves no stray space.
				text = string.Format(HelperCheckTextFormat, string.Empty).Trim();
			}
			_mainHelperController.EnqueueMessage(text);
		}

		// The chips of a bet fly from the player to the table.
		public StateCommand VisualiseBetInProgress(int betModifier, GameSceneController sceneController)
		{
			// A modifier of zero or less returns an empty command, so the caller's chain still has
			// a step.
			if (betModifier <= 0)
			{
				return StateMachine.Execute<TimeCommand>(0f);
			}

			return StateMachine.Execute<FlyBetCommand>(new FlyBetCommandParams(sceneController.View.FlyingChipsParent, _betChips,
				_profilePanelController.transform.position, _betMountPoint.position));
		}

		// The chips on the table fly to the prize.
		public StateCommand VisualiseFinalizedBet(int betModifier, GameSceneController sceneController)
		{
			// Hidden chips mean nothing is on the table, so an empty command is returned.
			if (!_betChips.gameObject.activeSelf)
			{
				return StateMachine.Execute<TimeCommand>(0f);
			}

			return FlyChipsToPrize(_betChips.position, sceneController);
		}

		// The buy-in flies from the player straight to the prize.
		public void VisualiseBuyInBet(GameSceneController sceneController)
		{
			// The command is not returned, so callers cannot wait for this flight; the chips still
			// hide when they arrive.
			FlyChipsToPrize(_profilePanelController.transform.position, sceneController);
		}

		private StateCommand FlyChipsToPrize(Vector3 initialPoint, GameSceneController sceneController)
		{
			var command = StateMachine.Execute<FlyBetCommand>(new FlyBetCommandParams(sceneController.View.FlyingChipsParent, _betChips,
				initialPoint, sceneController.View.PrizeController.transform.position));
			// Hides the table chips once the flight completes.
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnChipsReachedPrize));
			return command;
		}

		private void OnChipsReachedPrize(StateCommand command)
		{
			_betChips.gameObject.SetActive(false);
		}

		#endregion

		#region Chat

		public void ShowChatMessage(GameChatMessage message)
		{
			// The bubble runs on this player's state machine, so TerminateCommands stops it too.
			StateMachine.Execute<ChatCommand>(_chatBubbleSpot, message);
		}

		public void ShowChatMessage(ChatPhraseType chatPhrase)
		{
			ShowChatMessage(new GameChatMessage(chatPhrase));
		}

		public void ShowChatMessage(SmileyFaceType smileyFace)
		{
			ShowChatMessage(new GameChatMessage(smileyFace));
		}

		#endregion

		public void TerminateCommands()
		{
			StateMachine.TerminateCommands();
		}

		private void OnHandSelected(HandController hand, bool isDragSelection)
		{
			// Passes the hand and the drag flag on to HandSelected subscribers.
			ActionUtils.SafeInvoke(HandSelected, hand, isDragSelection);
		}
	}
}
