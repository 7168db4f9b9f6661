// Stand-in for DOTween's chained settings (DG.Tweening.TweenSettingsExtensions and TweenExtensions): the ones the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && !t.IsKilled && !t.IsComplete && t.Parent == null)
            {
                t.IsPlaying = true;
            }

            return t;
        }

        /// <summary>
        /// DOTween skips a null or killed tween here; this stub throws on null and still sets the
        /// ease of a killed one.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.IsStarted && t.Parent == null)
            {
                t.Delay = delay;
            }

            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.CompleteCallback = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.UpdateCallback = action;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.ApplyFrom();
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }
}
