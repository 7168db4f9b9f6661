/*
 * Singleton that runs the tutorial as an ordered list of state types on a StateMachine, with
 * itself as the container. Game code calls ApplyNextTutorialState, which applies the state at
 * CurrentStateIndex and then advances it. A state that finds the board unready decrements the
 * index to be retried. Past the last entry, a plain StateCommand replaces the final step. The
 * manager also builds the overlay canvas, which must exist before any custom message is shown. It
 * holds the scripted user hands with a rank per hand index and keeps one custom message at a time.
 */
using System;
using System.Linq;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using Hand = PokerKO.UI.Game.Components.Hand;
using SyroLio.Core;
using SyroLio.UI;
using System.Collections.Generic;
using PokerKO.Components;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Tutorial.Components;
using PokerKO.UI.Tutorial.States;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Namespace PokerKO.UI.Tutorial.
/// </summary>
namespace PokerKO.UI.Tutorial
{
	/// <summary>
	/// Class TutorialManager. This class cannot be inherited.
	/// </summary>
	public sealed class TutorialManager : MonoSingleton<TutorialManager>, IStateMachineContainer, UIManagerHandler
	{
		/// <summary>
		/// The single custom message currently shown; ShowCustomTutorialMessage replaces it.
		/// </summary>
		private Component _customTutorialMessage;
		private readonly StateMachine _stateMachine;

		/// <summary>
		/// The current state index
		/// </summary>
		public int CurrentStateIndex;

		private readonly List<Hand> _tutorialUserHands = new List<Hand>();

		/// <summary>
		/// Indexed by hand index, five entries; index 5 or more throws from GetPossibleHandRank.
		/// </summary>
		private readonly List<HandRankType> _handRanks = new List<HandRankType>
		{
			HandRankType.ThreeOfKind,
			HandRankType.ThreeOfKind,
			HandRankType.Straight,
			HandRankType.ThreeOfKind,
			HandRankType.Flush
		};
		
		/// <summary>
		/// Entry order is the tutorial order; CurrentStateIndex indexes this list.
		/// </summary>
		private readonly List<Type> _states = new List<Type>
		{
			typeof(TutorialIntroState),
			typeof(TutorialThreeOfKindState),
			typeof(TutorialFlushState),
			typeof(TutorialStraightState),
			typeof(TutorialTryOnYourOwnState),
			typeof(TutorialOppositeHandsState),
			typeof(TutorialStatisticsTableState),
			typeof(TutorialHiddenCardsState),
			typeof(TutorialJokerState),
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="TutorialManager"/> class.
		/// </summary>
		public TutorialManager()
		{
			_stateMachine = new StateMachine(this);
		}

		/// <summary>
		/// Gets the tutorial select hand message controller.
		/// </summary>
		/// <value>The tutorial select hand message controller.</value>
		public TutorialSelectHandMessageController TutorialSelectHandMessageController { get; private set; }

		/// <summary>
		/// Gets the tutorial canvas.
		/// </summary>
		/// <value>The tutorial canvas.</value>
		public Canvas TutorialCanvas { get; private set; }

		public GameObject GameObject
		{
			get { return gameObject; }
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Builds the scripted hands used by IsImportantCard and GetHandIndexByCard.
			PopulateTutorialHands();
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			
			// Skips destruction when no select-hand controller or game object is present.
			if (null != TutorialSelectHandMessageController && null != TutorialSelectHandMessageController.gameObject)
			{
				Destroy(TutorialSelectHandMessageController.gameObject);
			}
		}

		/// <summary>
		/// Applies the next state of the tutorial with a current state index.
		/// </summary>
		/// <param name="gameSceneController">Game scene controller.</param>
		public void ApplyNextTutorialState(GameSceneController gameSceneController)
		{
			// Post-increment passes the current index and then advances it; with index 3 it
			// applies TutorialStraightState and leaves 4.
			ApplyNextTutorialState(gameSceneController, CurrentStateIndex++);
		}

		/// <summary>
		/// Empty, so the manager takes no action here when a state reports back; steps advance
		/// through ApplyNextTutorialState calls.
		/// </summary>
		public void Next(StateCommand previousState)
		{
		}

		public UIControllerStrategyFactory GetStrategyFactory()
		{
			// A TutorialAppStrategyFactory is returned only while AppModel reports the tutorial
			// unfinished; otherwise null.
			return IsTutorialFinished() ? null : new TutorialAppStrategyFactory();
		}

		public HandRankType GetPossibleHandRank(int handIndex)
		{
			return _handRanks[handIndex];
		}

		public PopUpWindowController ShowMiddleTutorialMessage(string title, string message)
		{
			return PopUpController.Instance.CreatePopUp<InformationWindowController>(
				new InformationWindowControllerParams(title, message, true));
		}

		public T ShowCustomTutorialMessage<T>() where T : MonoBehaviour
		{
			// Hiding first keeps at most one custom message on screen.
			HideCustomTutorialMessage();
			
			var instance = SyroLio.UI.PrefabFactory.CreateInstance<T>();
			// Needs TutorialCanvas from CreateTutorialCanvas; false keeps the prefab's local
			// layout.
			instance.transform.SetParent(TutorialCanvas.transform, false);
			instance.transform.SetAsLastSibling();
			_customTutorialMessage = instance;
			return instance;
		}

		public void HideCustomTutorialMessage()
		{
			if (null == _customTutorialMessage || null == _customTutorialMessage.gameObject)
			{
				return;
			}
			
			Destroy(_customTutorialMessage.gameObject);
		}

		public bool IsImportantCard(Card card)
		{
			// True when any filled slot in the scripted hands matches by IsEqualTo; the queen of
			// hearts, for example, is true.
			return _tutorialUserHands.Any(h => h.Cards.Any(cm => null != cm.Card && cm.Card.IsEqualTo(card)));
		}

		public int GetHandIndexByCard(Card card)
		{
			var hand = _tutorialUserHands.FirstOrDefault(h => h.Cards.Any(cm => null != cm.Card && cm.Card.IsEqualTo(card)));
			// Returns 0 for no match as well as for hand 0: six of clubs gives 2, queen of hearts
			// gives 0, an unscripted card gives 0.
			return null == hand ? 0 : _tutorialUserHands.IndexOf(hand);
		}

		public void CreateTutorialCanvas(Canvas sourceCanvas)
		{
			// The source canvas must carry a CanvasScaler and GraphicRaycaster, since their
			// settings are copied so overlay UI scales and receives input the same way.
			var sc = sourceCanvas.GetComponent<CanvasScaler>();
			var gr = sourceCanvas.GetComponent<GraphicRaycaster>();
			var canvasObject = new GameObject("TutorialCanvas");
			var tc = canvasObject.AddComponent<Canvas>();
			var tsc = canvasObject.gameObject.AddComponent<CanvasScaler>();
			var tgr = canvasObject.gameObject.AddComponent<GraphicRaycaster>();

			tc.renderMode = sourceCanvas.renderMode;
			tc.worldCamera = sourceCanvas.worldCamera;
			// Six above the source keeps the overlay drawn over the scene canvas.
			tc.sortingOrder = sourceCanvas.sortingOrder + 6;
			tsc.uiScaleMode = sc.uiScaleMode;
			tsc.referenceResolution = sc.referenceResolution;
			tsc.referenceResolution = sc.referenceResolution;
			tsc.referencePixelsPerUnit = sc.referencePixelsPerUnit;
			tsc.matchWidthOrHeight = sc.matchWidthOrHeight;
			tgr.ignoreReversedGraphics = gr.ignoreReversedGraphics;
			tgr.blockingObjects = gr.blockingObjects;
			
			TutorialCanvas = tc;
		}

		private void ApplyNextTutorialState(GameSceneController gameSceneController, int stateIndex)
		{
			// One past the last entry applies a bare StateCommand, replacing the final tutorial
			// step; a negative index would throw from the list.
			if (stateIndex == _states.Count)
			{
				_stateMachine.ApplyState<StateCommand>();
				return;
			}

			if (stateIndex > _states.Count)
			{
				return;
			}
			
			// The state receives this and the scene as args, which is why states read args[1] as
			// the GameSceneController.
			_stateMachine.ApplyState(_states[stateIndex], this, gameSceneController);
		}

		private void PopulateTutorialHands()
		{
			// Needs MaxHands of at least 5; only hands 0, 2 and 4 get cards: three queens, a
			// five-to-nine straight, five clubs. These match the ThreeOfKind, Straight and Flush
			// entries of _handRanks.
			for (var i = 0; i < AppConfig.GameConfig.MaxHands; i++)
			{
				_tutorialUserHands.Add(new Hand(true));
			}
			
			_tutorialUserHands[0].AddCard(new CardModel(new Card(CardSuit.Hearts, CardNumber.Queen), true));
			_tutorialUserHands[0].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Queen), true));
			_tutorialUserHands[0].AddCard(new CardModel(new Card(CardSuit.Spades, CardNumber.Queen), true));
			
			_tutorialUserHands[2].AddCard(new CardModel(new Card(CardSuit.Hearts, CardNumber.Five), true));
			_tutorialUserHands[2].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Six), true));
			_tutorialUserHands[2].AddCard(new CardModel(new Card(CardSuit.Hearts, CardNumber.Seven), true));
			_tutorialUserHands[2].AddCard(new CardModel(new Card(CardSuit.Spades, CardNumber.Eight), true));
			_tutorialUserHands[2].AddCard(new CardModel(new Card(CardSuit.Hearts, CardNumber.Nine), true));
			
			_tutorialUserHands[4].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Ace), true));
			_tutorialUserHands[4].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Ten), true));
			_tutorialUserHands[4].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Jack), true));
			_tutorialUserHands[4].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.Two), true));
			_tutorialUserHands[4].AddCard(new CardModel(new Card(CardSuit.Clubs, CardNumber.King), true));
		}

		private bool IsTutorialFinished()
		{
			return AppModel.Instance.TutorialFinished;
		}
	}
}
