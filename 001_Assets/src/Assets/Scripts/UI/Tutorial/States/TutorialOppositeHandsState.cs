/*
 * Shows the opposite-hands message once the active row reaches MaxCardsInHand - 3 and logs row 2
 * as completed to both analytics services. On any other row it rewinds CurrentStateIndex so the
 * step is retried later. The step finishes on whichever comes first: the message's Closed event or
 * a 5 second scheduled update. Release destroys the message if it still exists.
 */
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Game;
using PokerKO.UI.Tutorial.Components;
using UnityEngine;

namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialOppositeHandsState : TutorialState
	{
		private const float kMaxMessageDuration = 5f;
		private TutorialOppositeHandsMessageController _tutorialOppositeHandsMessageController;

		public TutorialOppositeHandsState()
		{

		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			// With MaxCardsInHand of 5, for example, this matches row index 2.
			if ((args[1] as GameSceneController).Model.ActiveRow.Index == AppConfig.GameConfig.MaxCardsInHand - 3)
			{
				AmazonAnalyticsController.Instance.TutorialRowCompleted(2);
				FirebaseAnalyticsController.Instance.TutorialRowCompleted(2);

				(args[1] as GameSceneController).View.SelectHandMessageController.gameObject.SetActive(false);
				_tutorialOppositeHandsMessageController =
					Controller.ShowCustomTutorialMessage<TutorialOppositeHandsMessageController>();
				_tutorialOppositeHandsMessageController.Closed += OnMessageClosed;
				// Both exit paths call UnscheduleUpdate, so the timer and the Closed event cannot
				// both finish the step.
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
			_tutorialOppositeHandsMessageController.Closed -= OnMessageClosed;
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

			// Also covers release after an early finish, when the field was never set.
			if (null != _tutorialOppositeHandsMessageController && null != _tutorialOppositeHandsMessageController.gameObject)
			{
				_tutorialOppositeHandsMessageController.Closed -= OnMessageClosed;
				Object.Destroy(_tutorialOppositeHandsMessageController.gameObject);
			}
		}
	}
}
