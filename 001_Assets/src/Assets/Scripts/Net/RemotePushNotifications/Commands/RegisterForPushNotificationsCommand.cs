/*
 * Registers the device for Android push notifications through the Google Cloud Messaging plugin.
 * The inner command waits up to ten seconds for a registration token and stores it in
 * AppModel.DeviceToken. The outer command launches it and finishes at once without waiting for the
 * outcome.
 */
using SyroLio.Core;
using SyroLio.Net;
using PokerKO;

using Prime31;

namespace PokerKO.Net.RemotePushNotifications.Commands
{
	public class RegisterForPushNotificationsAndroidCommand : StateCommand
	{
		private const int kTimeOutSeconds = 10;
		private const string GoogleProjectNumberId = "<google-project-number>";

		protected override void OnStart(params object[] args) 
		{
			base.OnStart(args);
			// Subscribes before calling register so a token delivered immediately is still caught.
			GoogleCloudMessagingManager.registrationSucceededEvent += OnPushTokenReceived;
			GoogleCloudMessaging.register(GoogleProjectNumberId);

			ScheduleUpdate(kTimeOutSeconds, false);
		}

		protected override void OnScheduledUpdate ()
		{
			base.OnScheduledUpdate ();
			// After a timeout, a later token is no longer handled and DeviceToken stays unchanged.
			GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;

			UnityEngine.Debug.Log(System.String.Format("NotificationServices.deviceToken timed out"));
			FinishCommand(false);
		}
		
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;
			UnscheduleUpdate();
		}
		
		private void OnPushTokenReceived(string token)
		{
			// Unsubscribes first so a repeated event cannot store a token or finish twice.
			GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;
			AppModel.Instance.DeviceToken = token;
			
			UnityEngine.Debug.Log(System.String.Format("NotificationServices.deviceToken received"));
			
		    UnscheduleUpdate();
		    FinishCommand(true);
		}
	}

	public class RegisterForPushNotificationsCommand : StateCommand
	{
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);
			
			MonoCommand.Execute<RegisterForPushNotificationsAndroidCommand>();
		    // Reports success right away, whether or not the Android registration later succeeds.
		    FinishCommand(true);
		}
	}
}
