/*
 * Animates a tournament icon with a row of lights and a letter image. The lights fade in one after
 * another, then fade out one after another, and this repeats with no pause. Meanwhile the letter
 * pulses between transparent and opaque. ResetAnimation zeroes the alpha of the letter and all
 * lights after the base class kills their tweens. Animate resets through the base class and then
 * starts both endless loops.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class ArabicaPalaceCasinoIconController : TournamentIconController
    {
        [SerializeField] private Image _letterC;
        [SerializeField] private Image[] _lights;

        private const float kLetterCFadeInDuration = 1.5f;
        private const float kLightsFadeInDuration = 0.25f;

        public override List<Graphic> ColorableElements
        {
            get
            {
                // The base class kills tweens on this list, so every animated graphic must be in
                // it.
                var all = new List<Graphic>(){_main, _letterC};
                all.AddRange(_lights);
                return all;
            }
        }

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            _letterC.color = zeroAlpha;
            foreach (var light in _lights)
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            FadeLights(0, 1);
            FadeLetterC(1);
        }

        private void FadeLights(int index, int endFade)
        {
            // After the last light, the target alpha flips and the chain restarts at index 0 at
            // once, turning the lights off in the same order.
            if (index >= _lights.Length)
            {
                FadeLights(0, endFade == 1 ? 0 : 1);
                return;
            }
            
            // Each light takes 0.25 s; its completion starts the next index, so a pass over 8
            // lights lasts 2 s.
            _lights[index].DOFade(endFade, kLightsFadeInDuration)
                .Play()
                .OnComplete(() => FadeLights(++index, endFade));
        }

        private void FadeLetterC(int endFade)
        {
            // Each half pulse takes 1.5 s with OutSine easing, then calls itself with the opposite
            // alpha.
            _letterC.DOFade(endFade, kLetterCFadeInDuration)
                .SetEase(Ease.OutSine)
                .Play()
                .OnComplete(() => FadeLetterC(endFade == 1 ? 0 : 1));
        }
    }
}
