/*
 * Sends app events to the Adjust SDK, each identified by the token attached to its event type, and
 * writes a line to the AdjustAnalytics log channel. Registration and first purchase are one-time
 * events whose sent flags live in the saved AppModel, while deposit, tutorial, Facebook login and
 * level milestones are sent on every qualifying call.
 */
namespace PokerKO.Components.AdjustAnalytics
{
    using PokerKO.Domain;
    using PokerKO.Net.Messages;
    using SyroLio.Core;
    using UnityEngine;

    public class AdjustAnalyticsController : MonoSingleton<AdjustAnalyticsController>
    {
        public void Registration()
        {
            // Recreates and saves missing analytics data so the flag check below never reads null.
            if (AppModel.Instance.AdjustAnalyticsData == null)
            {
                AppModel.Instance.AdjustAnalyticsData = new AdjustAnalyticsData();
                AppModel.Instance.Save();
            }
			
			if (!AppModel.Instance.AdjustAnalyticsData.RegistrationLogged)
            {
                // The flag is set and saved before the event is sent, so a later call never sends
                // Registration again for this saved model.
                AppModel.Instance.AdjustAnalyticsData.RegistrationLogged = true;
                AppModel.Instance.Save();

                LogEvent(AdjustAnalyticsEventType.Registration);
            }
        }

        public void BecomeDepositor()
        {
            if (AppModel.Instance.AdjustAnalyticsData == null)
            {
                AppModel.Instance.AdjustAnalyticsData = new AdjustAnalyticsData();
                AppModel.Instance.Save();
            }
			
			if (!AppModel.Instance.AdjustAnalyticsData.FirstPurchaseLogged)
            {
                AppModel.Instance.AdjustAnalyticsData.FirstPurchaseLogged = true;
                AppModel.Instance.Save();

                LogEvent(AdjustAnalyticsEventType.BecomeDepositor);
            }
        }

        public void Deposit(double amount, string currency)
        {
            var adjustEvent = new com.adjust.sdk.AdjustEvent(AdjustAnalyticsEventType.Deposit.GetToken());
            // Revenue is attached with the given amount and currency; unlike the first-purchase
            // event, this one is sent on every deposit.
            adjustEvent.setRevenue(amount, currency);
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
            MonoLog.Log(MonoLogChannel.AdjustAnalytics, string.Format("Log Adjust Analytics Event, eventType = {0}, amount = {1}, currency = {2}", AdjustAnalyticsEventType.Deposit, amount, currency));
        }

        public void CompleteTutorial()
        {
            LogEvent(AdjustAnalyticsEventType.CompleteTutorial);
        }

        public void FacebookLogin()
        {
            LogEvent(AdjustAnalyticsEventType.FacebookLogin);
        }

        public void LevelUp(int level)
        {
            // Only levels 3, 5 and 10 send an event; any other level sends nothing.
            if (level == 3)
            {
                LogEvent(AdjustAnalyticsEventType.ReachLevel3);
            }
            else if (level == 5)
            {
                LogEvent(AdjustAnalyticsEventType.ReachLevel5);
            }
            else if (level == 10)
            {
                LogEvent(AdjustAnalyticsEventType.ReachLevel10);
            }
        }

        private void LogEvent(AdjustAnalyticsEventType eventType)
        {
            // The token comes from the EventToken attribute on the enum value, read through
            // GetToken.
            com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent(eventType.GetToken()));
            MonoLog.Log(MonoLogChannel.AdjustAnalytics, string.Format("Log Adjust Analytics Event, eventType = {0}", eventType));
        }
    }
}
