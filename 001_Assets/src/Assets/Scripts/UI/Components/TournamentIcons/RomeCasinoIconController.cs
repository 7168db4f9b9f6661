/*
 * Animates a tournament icon with two spotlights. Both lights fade in once and then stay lit.
 * Their light objects swing endlessly in opposite directions: the left one between +25 and -25
 * degrees and the right one between -15 and +15 degrees. ResetAnimation zeroes both lights' alpha
 * and kills and zeroes both transforms' rotations, since the transforms are outside the base
 * class's cleanup.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Components.TournamentIcons
{
    public sealed class RomeCasinoIconController : TournamentIconController
    {
        [SerializeField] private Transform _leftLightObject;
        [SerializeField] private Transform _rightLightObject;
        [SerializeField] private Image _leftLight;
        [SerializeField] private Image _rightLight;
        [SerializeField] private Image _colliseum;

        private const float kLightsRotationDuration = 2.5f;
        private const float kLightsFadeInDuration = 1.5f;
        private readonly Vector3 kLeftLightRotationAngle = new Vector3(0, 0, 25);
        private readonly Vector3 kRightLightRotationAngle = new Vector3(0, 0, 15);

        /// <summary>
        /// Builds a new list on every read. The colosseum is listed so its tweens are killed,
        /// though this class does not animate it.
        /// </summary>
        public override List<Graphic> ColorableElements => new List<Graphic>
        {
            _main, _leftLight, _rightLight, _colliseum
        };

        public override void ResetAnimation()
        {
            base.ResetAnimation();
            var zeroAlpha = AppConfig.ColorsConfig.kZeroAlpha;
            _leftLight.color = zeroAlpha;
            _rightLight.color = zeroAlpha;

            // These transform tweens are not on listed graphics, so they must be killed here
            // before each restart.
            _leftLightObject.DOKill();
            _leftLightObject.localEulerAngles = Vector3.zero;

            _rightLightObject.DOKill();
            _rightLightObject.localEulerAngles = Vector3.zero;
        }

        public override void Animate(Canvas canvas)
        {
            base.Animate(canvas);
            FadeInLights();
            RotateLight(_leftLightObject, kLeftLightRotationAngle, 1);
            RotateLight(_rightLightObject, kRightLightRotationAngle, -1);
        }
        
        private void FadeInLights()
        {
            // These fades run once with no completion callback, so the lights stay opaque until
            // the next reset.
            _leftLight.DOFade(1, kLightsFadeInDuration).SetEase(Ease.OutSine).Play();
            _rightLight.DOFade(1, kLightsFadeInDuration).SetEase(Ease.OutSine).Play();
        }

        private void RotateLight(Transform target, Vector3 angle, int rotationCoef)
        {
            // Starting with +1 sends the left light toward +25 first. Starting with -1 sends the
            // right light toward -15 first, so the two swing in opposite directions. After the
            // first swing, each swing crosses the full range in the same 2.5 s.
            target.DOLocalRotate(angle * rotationCoef, kLightsRotationDuration)
                .SetEase(Ease.InOutSine)
                .Play()
                .OnComplete(() =>
                {
                    RotateLight(target, angle, rotationCoef == 1 ? -1 : 1);
                });
        }
    }
}
