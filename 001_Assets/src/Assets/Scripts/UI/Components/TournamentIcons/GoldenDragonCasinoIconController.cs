/*
 * Animates a tournament icon with left and right rows of lights and a fire breath effect. The
 * lights fade in pairs by index, and the left light's completion drives the chain. After each pass
 * the code waits 0.25 s, then runs the next pass with the alpha flipped. The fire object is
 * switched off and on every 5 s, using a rotation tween that does not move it as a timer. Reset
 * and release kill that transform tween, since the base class only kills tweens on the listed
 * graphics.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI.Commands;
using SyroLio.Core;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class GoldenDragonCasinoIconController : TournamentIconController
    {
        [SerializeField] private Image[] _lightsLeft;
        [SerializeField] private Image[] _lightsRight;
        [SerializeField] private GameObject _fireBreathAnimation;
        
        private const float kFireCycleDuration = 5f;
        private const float kFadingDuration = 0.25f;

        public override System.Collections.Generic.List<Graphic> ColorableElements
        {
            get
            {
                var all = new List<Graphic>(){_main};
                all.AddRange(_lightsLeft);
                all.AddRange(_lightsRight);
                return all;
            }
        }
        
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // The fire timer tween lives on the transform, which the base cleanup does not cover.
            _fireBreathAnimation.transform.DOKill();
        }
        
        public override void ResetAnimation()
        {
            base.ResetAnimation();
            _fireBreathAnimation.transform.DOKill();
            _fireBreathAnimation.SetActive(false);
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            foreach (Image light in _lightsLeft.Concat(_lightsRight))
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            FadeLights(0, 1);
            PlayFireAnimation();
        }

        private void FadeLights(int index, int endFade)
        {
            // The pass length follows _lightsLeft, so _lightsRight needs at least as many elements
            // for the index on the right to be valid. Any extra right lights are never faded.
            if (index >= _lightsLeft.Length)
            {
                MonoCommand.ExecuteOn<TimeCommand>(gameObject, kFadingDuration).AsyncToken.AddResponder(new SyroLio.Core.Responder<SyroLio.Core.StateCommand>(c =>
                    FadeLights(0, endFade == 1 ? 0 : 1)));
                return;
            }
            
            // Only the left light's OnComplete advances the chain. Both lights use the same 0.25 s
            // duration, so the right one finishes in step with it.
            _lightsLeft[index].DOFade(endFade, kFadingDuration)
                .Play()
                .OnComplete(() => FadeLights(++index, endFade));

            _lightsRight[index].DOFade(endFade, kFadingDuration)
                .Play();
        }

        private void PlayFireAnimation()
        {
            // Switching the object off and then on re-runs its enable logic on each cycle.
            _fireBreathAnimation.SetActive(false);
            _fireBreathAnimation.SetActive(true);
            // Adding a zero rotation in LocalAxisAdd mode leaves the object still. The tween acts
            // only as a 5 s delay before the next toggle.
            _fireBreathAnimation.transform.DOLocalRotate(Vector3.zero, kFireCycleDuration, RotateMode.LocalAxisAdd)
                    .Play()
                    .OnComplete(PlayFireAnimation);
        }
    }
}
