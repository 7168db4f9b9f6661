/*
 * Animates a tournament icon's row of lights. The lights fade in one after another, then fade out
 * one after another, and this repeats with no pause. ResetAnimation zeroes every light's alpha
 * after the base class kills their tweens.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using SyroLio.Core;
using SyroLio.UI.Commands;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class PyramidsCasinoIconController : TournamentIconController
    {
        private const float kFadingDuration = 0.3f;

        [SerializeField] private Image[] _lights;

        public override List<Graphic> ColorableElements
        {
            get
            {
                var all = new List<Graphic>(){_main};
                all.AddRange(_lights);
                return all;
            }
        }

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            foreach (var light in _lights)
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            FadeLights(0, 1);
        }

        private void FadeLights(int index, int endFade)
        {
            // Unlike the icons that wait between passes, this restarts at index 0 with the flipped
            // alpha immediately.
            if (index >= _lights.Length)
            {
                FadeLights(0, endFade == 1 ? 0 : 1);
                return;
            }

            // Each light takes 0.3 s, so a pass over 5 lights lasts 1.5 s before the direction
            // flips.
            _lights[index].DOFade(endFade, kFadingDuration)
                .Play()
                .OnComplete(() => FadeLights(++index, endFade));
        }
    }
}
