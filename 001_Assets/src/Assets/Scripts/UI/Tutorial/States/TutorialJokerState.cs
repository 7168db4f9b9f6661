/*
 * Teaches the joker during the tutorial. OnStart takes the GameSceneController from args[1]. If
 * the profile holds no joker, it finishes at once. If the board is not ready, it steps the
 * manager's index back so the step is retried. Otherwise it lifts the joker controller onto the
 * tutorial canvas and waits. A click on the joker button under EnemyCardPlayerController swaps the
 * message and lifts some enemy hands onto the canvas, and the JokerUsed event ends the step.
 * OnReleaseResourcesWithModel moves the reparented objects back and removes both handlers.
 */
using System.Linq;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Tutorial.Components;

namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialJokerState : TutorialState
	{
		private const float kJokerTimeOut = 15f;
		private GameSceneController _gameSceneController;
		private UnityEngine.Transform _jokerControllerParent;

		/// <summary>
		/// Enemy hands lifted by OnJokerButtonClicked, kept so release can return them to
		/// EnemyCardPlayerController.
		/// </summary>
		private readonly System.Collections.Generic.List<HandController> _relocatedHandControllers =
			new System.Collections.Generic.List<HandController>();

		public TutorialJokerState()
		{

		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			_gameSceneController = args[1] as GameSceneController;
			// Zero or fewer jokers ends the step without touching CurrentStateIndex, so the
			// tutorial simply moves past it.
			if (_gameSceneController.Model.PlayerProfile.Jokers < 1)
			{
				FinishCommand(true);
				return;
			}

			// Exactly three user hands must hold as many cards as the active row index; with row
			// index 2, three hands of 2 cards each pass.
			if (_gameSceneController.View.UserCardPlayerController.Model.Hands.Count(
				    h => h.Cards.Count == _gameSceneController.Model.ActiveRow.Index) == 3)
			{
				_gameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
				Controller.ShowCustomTutorialMessage<TutorialUseJokerMessageController>();

				// Remembered so OnReleaseResourcesWithModel can put the joker controller back
				// where it was.
				_jokerControllerParent = _gameSceneController.View.JokerController.transform.parent;
				// The tutorial canvas sorts above the scene canvas, and being last sibling draws
				// it over the other overlay children.
				_gameSceneController.View.JokerController.transform.SetParent(Controller.TutorialCanvas.transform);
				_gameSceneController.View.JokerController.transform.SetAsLastSibling();

				_gameSceneController.View.EnemyCardPlayerController.JokerController.JokerButton.Button.PointerClick
					.AddListener(OnJokerButtonClicked);
				_gameSceneController.View.EnemyCardPlayerController.JokerController.JokerButton.Button.interactable =
					true;
				_gameSceneController.View.EnemyCardPlayerController.JokerUsed += OnJokerUseInitiated;
			}
			else
			{
				// ApplyNextTutorialState has already advanced the index past this step, so
				// decrementing makes the next call apply this same state again.
				Controller.CurrentStateIndex--;
				FinishCommand(true);
			}
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();
			Controller.HideCustomTutorialMessage();
			// _gameSceneController stays null if OnStart never assigned it, so all scene cleanup
			// is skipped.
			if (null != _gameSceneController)
			{
				_gameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
				// Only set on the ready-board branch; after an early finish the joker controller
				// was never moved.
				if (null != _jokerControllerParent)
				{
					_gameSceneController.View.JokerController.transform.SetParent(_jokerControllerParent);
				}
				_gameSceneController.View.EnemyCardPlayerController.JokerController.JokerButton.Button.interactable =
					false;
				_gameSceneController.View.EnemyCardPlayerController.JokerUsed -= OnJokerUseInitiated;
				_gameSceneController.View.EnemyCardPlayerController.JokerController.JokerButton.Button.PointerClick
					.RemoveListener(OnJokerButtonClicked);

				// Returned hands are appended as last siblings in list order.
				foreach (var handController in _relocatedHandControllers)
				{
					handController.transform.SetParent(
						_gameSceneController.View.EnemyCardPlayerController.transform);
					handController.transform.SetAsLastSibling();
				}
			}
		}

		private void OnJokerButtonClicked()
		{
			_gameSceneController.View.SelectHandMessageController.gameObject.SetActive(false);
			// Removing the listener first stops a second click from adding the same hands to the
			// list again.
			_gameSceneController.View.EnemyCardPlayerController.JokerController.JokerButton.Button.PointerClick
				.RemoveListener(OnJokerButtonClicked);
			Controller.ShowCustomTutorialMessage<TutorialJokerPickCardMessageController>();

			// Selects enemy hands holding one card more than the active row index; with row index
			// 2 that is hands of 3 cards.
			_relocatedHandControllers.AddRange(
				_gameSceneController.View.EnemyCardPlayerController.HandControllers.Where(
					hc => hc.Model.Cards.Count == _gameSceneController.Model.ActiveRow.Index + 1));
			foreach (var handController in _relocatedHandControllers)
			{
				handController.transform.SetParent(
					Controller.TutorialCanvas.transform);
				handController.transform.SetAsLastSibling();
			}
		}

		private void OnJokerUseInitiated(int handIndex, int cardIndex)
		{
			AmazonAnalyticsController.Instance.TutorialJokerUsed();
			FirebaseAnalyticsController.Instance.TutorialJokerUsed();

			Controller.HideCustomTutorialMessage();
			// Unsubscribed here so a later JokerUsed cannot finish the step twice; release removes
			// it again harmlessly.
			_gameSceneController.View.EnemyCardPlayerController.JokerUsed -= OnJokerUseInitiated;
			FinishCommand(true);
		}
	}
}
