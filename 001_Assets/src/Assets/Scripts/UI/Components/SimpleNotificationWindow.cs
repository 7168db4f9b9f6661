/*
 * Notification window that hides itself a set time after its message finishes showing. A coroutine
 * waits ShowDuration seconds, and closing stops all coroutines, so a closed window's timer never
 * calls HideMessage.
 */
namespace PokerKO.UI.Components
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class SimpleNotificationWindow : NotificationWindow
    {
        protected override void OnClosed()
        {
            base.OnClosed();
            this.StopAllCoroutines();
        }

        protected override void OnShowMessageCompleted()
        {
            base.OnShowMessageCompleted();
            this.StartCoroutine(this.MessageStayDelay());
        }

        private IEnumerator MessageStayDelay()
        {
            yield return new WaitForSeconds(this._commandParams.ShowDuration);
            this.HideMessage();
        }
    }
}
