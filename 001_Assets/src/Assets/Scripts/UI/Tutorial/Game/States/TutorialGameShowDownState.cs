/*
 * At showdown, closes any custom tutorial message, hides the select-hand message and reports
 * tutorial completion to the Amazon, Firebase and Adjust analytics controllers. Flying experience
 * is shown only while the player is still at level 0.
 */
using SyroLio.Core;
using PokerKO.Components.AdjustAnalytics;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.UI.Game.States;

namespace PokerKO.UI.Tutorial.Game.States
{
    public sealed class TutorialGameShowDownState : GameShowDownState
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoSingleton<TutorialManager>.Instance.HideCustomTutorialMessage();

            Controller.View.SelectHandMessageController.gameObject.SetActive(false);

            MonoSingleton<AmazonAnalyticsController>.Instance.TutorialRowCompleted(5);
            MonoSingleton<FirebaseAnalyticsController>.Instance.TutorialRowCompleted(5);
            MonoSingleton<AdjustAnalyticsController>.Instance.CompleteTutorial();
        }

        /// <summary>
        /// Players above level 0 see no flying experience during the tutorial showdown.
        /// </summary>
        protected override void ShowFlyingExperience(HandRank handRank)
        {
            if (Controller.Model.PlayerProfile.Stats.Level == 0)
            {
                base.ShowFlyingExperience(handRank);
            }
        }
    }
}
