using DG.Tweening;
using SyroLio.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	/// <summary>
	/// Displays informing or warning message while user is playing cards.
	/// </summary>
	public class HelperController : MGComponent
	{
		#region Fields
		[SerializeField]
		protected Text _helperPanelText = null;
		[SerializeField]
		private Transform _movingPart = null;


		private const float kStayDuration = 2.1f;
		private const float kMovingDuration = 0.2f;
		private const float kMovingOriginX = -1500f;

		private bool _messageActive;
		private readonly Queue<string> _messageQueue = new Queue<string>();
		#endregion


		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Kills the tweens without completing them, so no OnComplete callback runs and
			// reactivates or deactivates the object after release.
			_movingPart.DOKill(false);
		}


		/// <summary>
		/// Queues informing message and then shows if queue has only one message.
		/// If any other message has been shown then this message will be shown after
		/// other message has been hiden.
		/// </summary>
		/// <param name="text">Informing message.</param>
		public void EnqueueMessage(string text)
		{
			_messageQueue.Enqueue(text);

			ShowNextText();
		}

		/// <summary>
		/// Hides helper panel.
		/// </summary>
		public void HideMessage()
		{
			_movingPart.DOLocalMoveX(kMovingOriginX, kMovingDuration).SetDelay(kStayDuration).Play().OnComplete(() =>
				{
					gameObject.SetActive(false);
				}
			);
		}


		#region Lifecycle Methods
		private void ShowNextText()
		{
			// While a slide is running, new messages only wait in the queue; the completion
			// handlers call back here to pick them up.
			if (_messageQueue.Count == 0 || _messageActive)
				return;

			// An active panel still holds a message, so it slides out first and the hiding handler
			// shows the next one.
			if (gameObject.activeSelf)
			{
				_messageActive = true;
				_movingPart.DOLocalMoveX(kMovingOriginX, kMovingDuration).Play().OnComplete(OnMessageHidingFinished);
			}
			else
			{
				_messageActive = true;
				_helperPanelText.text = _messageQueue.Dequeue();
				// Zero is the on-screen position; From() slides in from kMovingOriginX to here.
				_movingPart.localPosition = Vector3.zero;
				gameObject.SetActive(true);
				_movingPart.DOLocalMoveX(kMovingOriginX, kMovingDuration).From().Play().OnComplete(OnMessageShowingFinished);
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles finishing of message hiding.
		/// </summary>
		private void OnMessageHidingFinished()
		{
			_messageActive = false;
			gameObject.SetActive(false);

			ShowNextText();
		}

		/// <summary>
		/// Handles finishing of message showing.
		/// </summary>
		private void OnMessageShowingFinished()
		{
			_messageActive = false;

			// If more messages are queued, the current one slides out at once; otherwise it stays
			// until the next message or HideMessage.
			ShowNextText();
		}
		#endregion
	}
}
