/*
 * Pulses the alpha of a set of UI graphics between a minimum and a maximum for as long as the
 * command runs. GlowingCommandParams, passed as the first start argument, holds the range, the
 * duration of each half-cycle, an optional ±10% time jitter and the targets. On start the alpha
 * jumps to the maximum. DoFading then builds a DOTween sequence that fades down and back up and
 * calls itself again on completion, so the loop ends only when resource release kills the current
 * sequence.
 */
using DG.Tweening;

using SyroLio.Core;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
namespace PokerKO.UI.Commands
{
    public sealed class GlowingCommandParams
    {
        #region Constructor
        public GlowingCommandParams(float minimalAlpha, float maximalAlpha, float duration, bool randomizeTime, params Graphic[] targets)
        {
            MinimalAlpha = minimalAlpha;
            MaximalAlpha = maximalAlpha;
            Duration = duration;
            RandomizeTime = randomizeTime;
            Targets = targets;
        }
        #endregion

        public readonly float MinimalAlpha;
        public readonly float MaximalAlpha;
        public readonly float Duration;
        public readonly bool RandomizeTime;
        public readonly IEnumerable<Graphic> Targets;
    }

    public sealed class GlowingCommand : StateCommand
    {
        private const float kRandomizeDelta = 0.1f;

        #region Constructor
        public GlowingCommand()
        {
        }
        #endregion

        /// <summary>
        /// Writes the value into every target that is non-null, enabled and active in the
        /// hierarchy, keeping its RGB; a skipped target keeps its old alpha until a later step
        /// reaches it.
        /// </summary>
        private float Alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;

                foreach (var target in _commandParams.Targets.Where(t => null != t && t.enabled && t.gameObject.activeInHierarchy))
                {
                    target.color = new Color(target.color.r, target.color.g, target.color.b, _alpha);
                }
            }
        }

        #region Operations

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[0] must be a GlowingCommandParams; any other type throws on this cast.
            _commandParams = (GlowingCommandParams)args[0];
            Alpha = _commandParams.MaximalAlpha;

            DoFading();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if (null != _fadeSequence)
            {
                _fadeSequence.Kill();
            }
        }

        private void DoFading()
        {
            // With jitter and a Duration of 2, both halves of a cycle last the same random value
            // between 1.8 and 2.2 seconds, drawn again on each cycle; negative results are clamped
            // to zero.
            float timeToFadeSeconds = _commandParams.RandomizeTime
                ? MathUtil.random(_commandParams.Duration * (1 - kRandomizeDelta), _commandParams.Duration * (1 + kRandomizeDelta))
                : _commandParams.Duration;
            timeToFadeSeconds = Mathf.Max(0f, timeToFadeSeconds);

            _fadeSequence = DOTween.Sequence();

            var fadeOut = DOTween.To(() => Alpha, (x) => Alpha = x, _commandParams.MinimalAlpha, timeToFadeSeconds);
            var fadeIn = DOTween.To(() => Alpha, (x) => Alpha = x, _commandParams.MaximalAlpha, timeToFadeSeconds);

            _fadeSequence.Append(fadeOut);
            _fadeSequence.Append(fadeIn);
            _fadeSequence.Play().SetEase(Ease.Linear).OnComplete(DoFading);
        }
        #endregion

        #region Fields
        private GlowingCommandParams _commandParams;
        private float _alpha;
        private Sequence _fadeSequence;
        #endregion
    }
}
