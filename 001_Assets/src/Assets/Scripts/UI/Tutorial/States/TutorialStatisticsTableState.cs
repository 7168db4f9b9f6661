/*
 * Shows the statistics-table message when the active row equals MaxCardsInHand - 2 and logs row 3
 * to both analytics services. On other rows it rewinds CurrentStateIndex so the step repeats on
 * the next advance. The message is built straight from PrefabFactory rather than through
 * ShowCustomTutorialMessage. It also opens the remaining-cards panel, enables its button and lifts
 * it onto the tutorial canvas. It finishes on the message closing or after 5 seconds, and release
 * destroys the message.
 */
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Game;
using PokerKO.UI.Tutorial.Components;
using UnityEngine;

namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialStatisticsTableState : TutorialState
	{
		private const float kMaxMessageDuration = 5f;
		private TutorialStatisticTableMessageController _tutorialStatisticTableMessageController;

		public TutorialStatisticsTableState()
		{

		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			var gameSceneController = args[1] as GameSceneController;
			if (gameSceneController.Model.ActiveRow.Index == AppConfig.GameConfig.MaxCardsInHand - 2)
			{
				AmazonAnalyticsController.Instance.TutorialRowCompleted(3);
				FirebaseAnalyticsController.Instance.TutorialRowCompleted(3);

				// Created outside ShowCustomTutorialMessage, so any tracked custom message stays
				// and HideCustomTutorialMessage will not remove this one; release destroys it
				// instead.
				_tutorialStatisticTableMessageController =
					SyroLio.UI.PrefabFactory.CreateInstance<TutorialStatisticTableMessageController>();
				// Passing false keeps the prefab's local layout instead of its world position.
				_tutorialStatisticTableMessageController.transform.SetParent(Controller.TutorialCanvas.transform,
					false);
				_tutorialStatisticTableMessageController.transform.SetAsLastSibling();
				_tutorialStatisticTableMessageController.Closed += OnMessageClosed;

				// The panel is toggled open and its button enabled before being lifted above the
				// scene.
				gameSceneController.View.RemainingCardsPanelController.TogglePanel(null);
				gameSceneController.View.RemainingCardsPanelController.Button.enabled = true;
				gameSceneController.View.RemainingCardsPanelController.transform.SetParent(Controller
					.TutorialCanvas.transform);
				gameSceneController.View.RemainingCardsPanelController.transform.SetAsLastSibling();

				ScheduleUpdate(kMaxMessageDuration, true);
			}
			else
			{
				Controller.CurrentStateIndex--;
				FinishCommand(true);
			}
		}

		private void OnMessageClosed()
		{
			_tutorialStatisticTableMessageController.Closed -= OnMessageClosed;
			// Cancelling the timer here keeps OnScheduledUpdate from finishing the step a second
			// time.
			UnscheduleUpdate();
			FinishCommand(true);
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			UnscheduleUpdate();
			FinishCommand(true);
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();

			if (null != _tutorialStatisticTableMessageController && null != _tutorialStatisticTableMessageController.gameObject)
			{
				_tutorialStatisticTableMessageController.Closed -= OnMessageClosed;
				Object.Destroy(_tutorialStatisticTableMessageController.gameObject);
			}
		}
	}
}
