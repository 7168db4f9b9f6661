/*
 * Queues notification pop-ups by window type and shows them one at a time, taking from the
 * highest-priority non-empty queue first. Each public overload wraps its arguments in a params
 * object, enqueues it under its type's priority index and calls the private ShowNotification,
 * which does nothing while a window is active. The window's Closed event clears the active slot
 * and, after a short coroutine delay, shows the next entry. Windows are obtained from
 * PopUpController.CreateNotification, and the caller's close callback is attached to the window
 * returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Game;
using PokerKO.UI.Game.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Lobby.Components;
using UnityEngine;

namespace PokerKO.UI.Components
{
	public sealed class NotificationController : MGComponent
	{
		private const float kNotificationStayDuration = 0.5f;
		private const float kNotificationShowDelay = 0.1f;

		/// <summary>
		/// Maps each allowed window type to its queue index, where a lower index is shown first;
		/// calling ShowNotification&lt;T&gt; with a type not listed here throws
		/// KeyNotFoundException at the lookup.
		/// </summary>
		private readonly Dictionary<Type, int> _notificationPriorityMap;

		/// <summary>
		/// Non-null while a notification is on screen, and that is what keeps later requests
		/// waiting in their queues.
		/// </summary>
		private NotificationWindow _activeNotificationWindow;
		private NotificationCallbackPair _activeNotificationCallbackPair;
		/// <summary>
		/// One FIFO queue per priority; the constructor adds exactly as many queues as map entries,
		/// so indices 0 to 3 are all valid.
		/// </summary>
		private readonly List<Queue<NotificationCallbackPair>> _notificationQueueList = new List<Queue<NotificationCallbackPair>>();

		public NotificationController()
		{
			_notificationPriorityMap = new Dictionary<Type, int>
			                                                   {
			                                                   		{ typeof(IncomingReplayRequestWindow), 0 },
			                                                   		{ typeof(IncomingChallengeNotificationWindow), 1 },
			                                                   		{ typeof(ChallengeNotificationWindow), 2 },
			                                                   		{ typeof(FriendsNotificationWindow), 3 }
			                                                   };

			for (int i = 0; i < _notificationPriorityMap.Count; i++)
			{
				_notificationQueueList.Add(new Queue<NotificationCallbackPair>());
			}
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Pending entries are dropped and StopAllCoroutines cancels any delayed
			// ShowNotificationAfterDelay, so nothing new appears after release; the window still
			// open only loses its handlers here.
			ClearNotifications();
			StopAllCoroutines();
			
			if (null != _activeNotificationWindow)
			{

				_activeNotificationWindow.Closed -= OnNotificationWindowClosed;
				_activeNotificationWindow.Closed -= _activeNotificationCallbackPair.OnClosedCallback;
			}
		}

		public void ClearNotifications()
		{
			for (int i = 0; i < _notificationQueueList.Count; i++)
			{
				_notificationQueueList[i].Clear();
			}
		}

		public void ShowNotification<T>(BasicUser user, string messageText) where T : NotificationWindow, new()
		{
			ShowNotification<T>(user, messageText, kNotificationShowDelay, null);
		}

		public void ShowNotification<T>(BasicUser user, string messageText, float showDuration) where T : NotificationWindow, new()
		{
			ShowNotification<T>(user, messageText, showDuration, null);
		}

		public void ShowNotification<T>(BasicUser user, string messageText, Action<PopUpWindowController> onClosedCallback) where T : NotificationWindow, new()
		{
			ShowNotification<T>(user, messageText, kNotificationShowDelay, onClosedCallback);
		}

		/// <summary>
		/// Challenge variant: carries latestChallenge in IncomingChallengeNotificationWindowParams,
		/// uses the 0.1 s constant as its duration, then queues like the other overloads.
		/// </summary>
		public void ShowNotification<T>(BasicUser user, string messageText, Action<PopUpWindowController> onClosedCallback, ChallengeItem latestChallenge) where T : NotificationWindow, new()
		{
			var notificationParams = new IncomingChallengeNotificationWindowParams(user, messageText, kNotificationShowDelay, latestChallenge);
			var notificationCallbackPair = new NotificationCallbackPair(typeof(T), notificationParams, onClosedCallback);
			_notificationQueueList[_notificationPriorityMap[typeof(T)]].Enqueue(notificationCallbackPair);
			ShowNotification();
		}

		public void ShowNotification<T>(BasicUser user, string messageText, float showDuration, Action<PopUpWindowController> onClosedCallback) where T : NotificationWindow, new()
		{
			var notificationParams = new NotificationWindowParams(user, messageText, showDuration);
			var notificationCallbackPair = new NotificationCallbackPair(typeof(T), notificationParams, onClosedCallback);
			_notificationQueueList[_notificationPriorityMap[typeof(T)]].Enqueue(notificationCallbackPair);
			ShowNotification();
		}

		/// <summary>
		/// Scans queues from index 0 and dequeues from the first non-empty one. Example: with a
		/// friends notification (index 3) and a replay request (index 0) both waiting, the replay
		/// request is shown first even if it was queued later.
		/// </summary>
		private void ShowNotification()
		{
			if (null != _activeNotificationWindow)
			{
				return;
			}

			for (int i = 0; i < _notificationQueueList.Count; i++)
			{
				if (_notificationQueueList[i].Count > 0)
				{
					_activeNotificationCallbackPair = _notificationQueueList[i].Dequeue();
					_activeNotificationWindow = MonoSingleton<PopUpController>.Instance.CreateNotification(_activeNotificationCallbackPair.Type, _activeNotificationCallbackPair.NotificationWindowParams);
					_activeNotificationWindow.Closed += OnNotificationWindowClosed;
					// Subscribed after the controller's own handler, so the caller's callback runs
					// once the active slot is already cleared; a null callback adds nothing.
					_activeNotificationWindow.Closed += _activeNotificationCallbackPair.OnClosedCallback;
					_activeNotificationWindow.ShowMessage();
					break;
				}
			}
		}

		private void OnNotificationWindowClosed(PopUpWindowController obj)
		{
			obj.Closed -= OnNotificationWindowClosed;

			// Clearing the slot before starting the coroutine is what lets the delayed
			// ShowNotification proceed.
			_activeNotificationWindow = null;

			//// 0.1 second delay for better sense of 'closing' window animation
			StartCoroutine(ShowNotificationAfterDelay());
		}

		private IEnumerator ShowNotificationAfterDelay()
		{
			yield return new WaitForSeconds(kNotificationShowDelay);

			ShowNotification();
		}
	
		/// <summary>
		/// Queued request: the window type to create, the params passed to its Init, and the
		/// optional close callback.
		/// </summary>
		private struct NotificationCallbackPair
		{
			public readonly Type Type;
			public readonly NotificationWindowParams NotificationWindowParams;
			public readonly Action<PopUpWindowController> OnClosedCallback;

			public NotificationCallbackPair(Type type, NotificationWindowParams notificationWindowParams, Action<PopUpWindowController> onClosedCallback)
			{
				Type = type;
				NotificationWindowParams = notificationWindowParams;
				OnClosedCallback = onClosedCallback;
			}
		}
	}
}
