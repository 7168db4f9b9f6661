/*
 * Plays the perfect-win effect: Animate turns on every configured animator, plays the sound and
 * shows the visual object. It then starts a one-second TimeCommand whose responder turns the
 * animators off again. The visual object stays active until FinishAnimations hides it, so callers
 * must call FinishAnimations to remove it from the screen.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using SyroLio.UI.Commands;
using PokerKO.UI.Components;
using UnityEngine;
using PokerKO.Domain;

namespace PokerKO.UI.Game.Components
{
    public sealed class PerfectVictoryController : MGComponent
    {
        #region Private constants
        /// <summary>
        /// The delay, in the time units used by TimeCommand, between starting the effect and
        /// disabling the animators.
        /// </summary>
        private const float kPerfectWinAnimationDuration = 1f;
        #endregion

        #region Serialized fields
        [SerializeField]
        private GameObject _perfectWinVisualObject;
        [SerializeField]
        private Animator[] _perfectWinAnimators;
        #endregion

        public void Animate()
        {
            // enable both sparks animations 
            foreach (var animator in _perfectWinAnimators)
            {
                animator.enabled = true;
            }

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.PerfectWin, false);
            _perfectWinVisualObject.SetActive(true);

            // The TimeCommand runs on this GameObject, and its responder only disables the
            // animators and leaves the visual object shown.
            gameObject.ExecuteOn<TimeCommand>(kPerfectWinAnimationDuration).AsyncToken.AddResponder(new Responder<StateCommand>(
                delegate (StateCommand c)
                {
                    DisableAnimators();
                    return;
                }
            ));
        }

        public void FinishAnimations() 
        {
            // This only hides the visual object, and the animators keep whatever enabled state
            // Animate left them in.
            _perfectWinVisualObject.SetActive(false);
        }

        private void DisableAnimators()
        {
            foreach (var animator in _perfectWinAnimators)
            {
                animator.enabled = false;
            }
        }
    }
}
