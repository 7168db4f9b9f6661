/*
 * Animates a tournament icon with a door light, paired left and right lights, a star highlight and
 * a snow object. The door light fades first, then each left and right pair fades by index. After
 * the last pair, the door light fades the other way and the chain repeats in reverse. The star
 * highlight pulses on its own 1.5 s loop, and the snow object is shown only while animating. Fades
 * in the chain use the base 0.5 s duration.
 */
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class RedZarCasinoIconController : TournamentIconController
    {
        [SerializeField] private Image _doorLight;
        [SerializeField] private Image[] _leftsideLights;
        [SerializeField] private Image[] _rightSideLights;
        [SerializeField] private GameObject _snowMain;
        [SerializeField] private Image _starHighlight;
        [SerializeField] private Image _star;

        private const float kStarHighlightFadeInDuration = 1.5f;

        public override List<Graphic> ColorableElements
        {
            get
            {
                var all = new List<Graphic>(){_star, _starHighlight, _main, _doorLight};
                all.AddRange(_leftsideLights);
                all.AddRange(_rightSideLights);
                return all;
            }
        }

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            _snowMain.SetActive(false);
            _starHighlight.color = zeroAlpha;
            _doorLight.color = zeroAlpha;
            foreach (Image light in _leftsideLights.Concat(_rightSideLights))
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            _snowMain.SetActive(true);
            FadeDoorLight(1);
            FadeStarHighlight(1);
        }

        private void FadeDoorLight(int endFade)
        {
            // The door light's completion starts the pair chain with the same target. With 3
            // lights per side, one pass lasts 0.5 + 3 × 0.5 = 2 s.
            _doorLight.DOFade(endFade, kFadeInDuration).Play().OnComplete(() => FadeLights(0, endFade));
        }

        private void FadeLights(int index, int endFade)
        {
            // The chain length follows _leftsideLights, so _rightSideLights needs at least as many
            // entries.
            if (index >= _leftsideLights.Length)
            {
                // Flipping here makes the next pass start with the door light, so the off pass
                // runs door first, then the pairs.
                FadeDoorLight(endFade == 1 ? 0 : 1);
                return;
            }
            _leftsideLights[index].DOFade(endFade, kFadeInDuration)
                .Play()
                .OnComplete(() => FadeLights(++index, endFade));
            // Only the left light's completion advances the chain.
            _rightSideLights[index].DOFade(endFade, kFadeInDuration)
                .Play();
        }

        private void FadeStarHighlight(int endFade)
        {
            _starHighlight.DOFade(endFade, kStarHighlightFadeInDuration)
                .SetEase(Ease.OutSine)
                .Play()
                .OnComplete(() => FadeStarHighlight(endFade == 1 ? 0 : 1));
        }
    }
}
