/*
 * Adds a text label to the avatar turn timer: after the base class runs, the label mirrors the
 * turn timer string on each percentage update and is blanked when the timer stops.
 */
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    public class GameSceneAvatarTimerController : AvatarTimerController
    {
        [SerializeField]
        private Canvas _sceneCanvas;
        [SerializeField]
        private Text _turnTimer;

        public override void SetCurrentTimerPercentage(float percentage, string turnTimerString)
        {
            base.SetCurrentTimerPercentage(percentage, turnTimerString);
            _turnTimer.text = turnTimerString;
        }

        public override void StopTimer()
        {
            base.StopTimer();
            _turnTimer.text = string.Empty;
        }
    }
}
