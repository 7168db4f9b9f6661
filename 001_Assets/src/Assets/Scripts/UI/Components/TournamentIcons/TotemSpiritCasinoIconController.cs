/*
 * Animates a tournament icon with a bottom sphere light, a chain of totem lights and a chain of
 * top sphere lights. The bottom light fades first. When it finishes, the totem chain and the top
 * chain fade one by one in parallel. Only the end of the top chain restarts the cycle with the
 * alpha flipped. ResetAnimation zeroes the bottom light and both chains after the base class kills
 * their tweens.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class TotemSpiritCasinoIconController : TournamentIconController
    {
        [SerializeField] private Image _sphereLightBot;
        [SerializeField] private Image[] _totemLights;
        [SerializeField] private Image _totem;
        [SerializeField] private Image[] _sphereLightsTop;

        public override List<Graphic> ColorableElements
        {
            get
            {
                var all = new List<Graphic>(){_sphereLightBot, _totem, _main};
                all.AddRange(_totemLights);
                all.AddRange(_sphereLightsTop);
                return all;
            }
        }

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            _sphereLightBot.color = zeroAlpha;

            foreach (Image light in _sphereLightsTop.Concat(_totemLights))
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            StartFading(1);
        }

        private void StartFading(int endFade)
        {
            // Each cycle starts here. With 4 top lights, one pass lasts 0.5 + 4 × 0.5 = 2.5 s
            // before the alpha flips.
            _sphereLightBot.DOFade(endFade, kFadeInDuration).Play().OnComplete(() => DoArrayFading(endFade));
        }

        private void DoArrayFading(int endFade)
        {
            FadeTotemLightsArray(0, endFade);
            FadeTopLightsArray(0, endFade);
        }

        private void FadeTotemLightsArray(int index, int endFade)
        {
            // The totem chain simply stops at its end and does not drive the cycle.
            if (index >= _totemLights.Length)
                return;
            _totemLights[index].DOFade(endFade, kFadeInDuration)
                .Play()
                .OnComplete(() => FadeTotemLightsArray(++index, endFade));
        }

        private void FadeTopLightsArray(int index, int endFade)
        {
            // Cycle timing follows the top lights alone, so the next pass starts when they finish,
            // whatever state the totem chain is in.
            if (index >= _sphereLightsTop.Length)
            {
                StartFading(endFade == 1 ? 0 : 1);
                return;
            }
            _sphereLightsTop[index].DOFade(endFade, kFadeInDuration)
                .Play()
                .OnComplete(() => FadeTopLightsArray(++index, endFade));
        }
    }
}
