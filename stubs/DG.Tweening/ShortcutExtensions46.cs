// Stand-in for DOTween's UI shortcuts (DG.Tweening.ShortcutExtensions46): fades, fill amount and slider value the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                var color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, Lerp.Float);
        }

        // The game never snaps to whole numbers.
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            // This stub ignores snapping, while DOTween, given true, rounds each value it sets to
            // a whole number.
            return new ValueTweener<float>(target, () => target.value, v => target.value = v, endValue, duration, Lerp.Float);
        }
    }
}
