/*
 * Animates a tournament icon with a lantern and a row of lights. The lights fade in one by one,
 * wait briefly, then fade out one by one, and this repeats. The lantern light pulses on and off,
 * while the lantern object swings back and forth around its z axis. ResetAnimation zeroes the
 * light alphas and kills the lantern transform's tween. It also zeroes the lantern's rotation,
 * because the transform is not one of the colorable graphics the base class handles.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using SyroLio.UI.Commands;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class CarribeanResortCasinoIconController : TournamentIconController
    {
        [SerializeField] private Transform _lanternObject;
        [SerializeField] private Image _lanternLight;
        [SerializeField] private Image[] _lights;

        private const float kLanternRotationDuration = 2.5f;
        private const float kLanternFadeInDuration = 1.5f;
        private const float kFadingDuration = 0.3f;
        /// <summary>
        /// Multiplied by +1 or -1 to give the two swing extremes, +30 and -30 degrees.
        /// </summary>
        private readonly Vector3 kLanternRotationAngle = new Vector3(0, 0, 30);

        public override List<Graphic> ColorableElements
        {
            get
            {
                var all = new List<Graphic>(){_main, _lanternLight};
                all.AddRange(_lights);
                return all;
            }
        }

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            _lanternLight.color = zeroAlpha;

            // Without this, the old swing loop would keep running after a reset and fight the new
            // one.
            _lanternObject.DOKill();
            _lanternObject.localEulerAngles = Vector3.zero;
            foreach (var light in _lights)
                light.color = zeroAlpha;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            FadeLights(0, 1);
            FadeLanternLight(1);
            RotateLanternObject(1);
        }
        
        private void FadeLights(int index, int endFade)
        {
            if (index >= _lights.Length)
            {
                // At the end of a pass, a TimeCommand of kFadingDuration runs on this object. Its
                // responder then starts the next pass at index 0 with the alpha target flipped,
                // giving a 0.3 s gap between passes.
                SyroLio.Core.MonoCommand.ExecuteOn<TimeCommand>(gameObject, kFadingDuration).AsyncToken.AddResponder(new SyroLio.Core.Responder<SyroLio.Core.StateCommand>(c =>
                    FadeLights(0, endFade == 1 ? 0 : 1)));
                return;
            }
            
            _lights[index].DOFade(endFade, kFadingDuration)
                .Play()
                .OnComplete(() => FadeLights(++index, endFade));
        }

        private void FadeLanternLight(int endFade)
        {
            _lanternLight.DOFade(endFade, kLanternFadeInDuration)
                .SetEase(Ease.OutSine)
                .Play()
                .OnComplete(() => FadeLanternLight(endFade == 1 ? 0 : 1));
        }

        private void RotateLanternObject(int rotationCoef)
        {
            // The first swing goes from 0 to +30 degrees in 2.5 s. Every later swing travels 60
            // degrees, between +30 and -30, in the same 2.5 s, so it moves twice as fast.
            _lanternObject.DOLocalRotate(kLanternRotationAngle * rotationCoef, kLanternRotationDuration)
                .SetEase(Ease.InOutSine)
                .Play()
                .OnComplete(() =>
                {
                    RotateLanternObject(rotationCoef == 1 ? -1 : 1);
                });
        }
    }
}
