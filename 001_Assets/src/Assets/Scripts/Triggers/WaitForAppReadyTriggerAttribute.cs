/*
 * Trigger attribute that holds back a UI controller's start until AppController reports ready. If
 * the controller is already ready, the trigger finishes at once. Otherwise it subscribes to Ready
 * and finishes on the first event that arrives while IsReady is true.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;

namespace PokerKO.Triggers
{
    /// <summary>
    /// UI controller trigger that stops SceneController from starting up until application has finished initializing.
    /// </summary>
    public sealed class WaitForAppReadyTriggerAttribute : UIControllerTriggerAttribute
    {
        public WaitForAppReadyTriggerAttribute()
        {
        }

        public override void OnControllerStart(UIController controller)
        {
            if (MonoSingleton<AppController>.Instance.IsReady)
            {
                FinishTrigger();
            }
            else
            {
                MonoSingleton<AppController>.Instance.Ready += OnApplicationReady;
            }
        }

        private void OnApplicationReady()
        {
            // Rechecks IsReady, so a Ready event raised while not ready keeps the subscription and
            // waits for the next one.
            if (MonoSingleton<AppController>.Instance.IsReady)
            {
                MonoSingleton<AppController>.Instance.Ready -= OnApplicationReady;
                FinishTrigger();
            }
        }
    }
}
