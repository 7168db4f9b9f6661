/*
 * Runs a looping light show. Column lights light up pair by pair, left and right at the same
 * index: over 0.5 s each pair fades in while the previous pair fades out. When the sequence
 * reaches the end of the right column, the panel lights make ten 0.5 s fades alternating up and
 * down. After the tenth fade the column sequence restarts from 0. The chain repeats until
 * OnReleaseResources kills the two stored tweeners.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components {
	public sealed class DailyBonusLightsController : MGComponent {
		/// <summary>
		/// Counts single fades, not full blinks: ten fades make five up-and-down cycles.
		/// </summary>
		const int kMaxPanelBlinkIterations = 10;
        const float kFadeDuration = 0.5f;

		[SerializeField]
		Image[] _leftColumnLights;

		[SerializeField]
		Image[] _rightColumnLights;

		[SerializeField]
		Image[] _panelLights;

		Tweener _columnTweener;
		Tweener _panelTweener;

		protected override void OnReleaseResources () {
			base.OnReleaseResources ();

			if (_columnTweener != null) {
				_columnTweener.Kill ();
			}

			if (_panelTweener != null) {
				_panelTweener.Kill ();
			}
		}

		public void StartLightsAnimation () {
			AnimateColumnLights (0);
		}

		void AnimateColumnLights (int currentLight) {
			
			// The check is > and not >=, so index Length still runs one tween that only fades out
			// the last pair.
			if (currentLight > _rightColumnLights.Length) {
				return;
			}

			float alpha = 0f;

			_columnTweener = DOTween.To (() => alpha, x => alpha = x, 1, kFadeDuration)
				.Play ()
				.SetEase (Ease.Linear)
				.OnUpdate(() => OnAnimateColumnLightsUpdate(alpha, currentLight))
				.OnComplete (() => AnimateColumnLights (++currentLight));

			// The panel blink starts together with the final column fade-out rather than after it.
			if (currentLight == _rightColumnLights.Length) {
				AnimatePanelLights (0, 1);
			}
		}

		void AnimatePanelLights (int currentIteration, int goalAlpha) {
			if (currentIteration >= kMaxPanelBlinkIterations) {
				AnimateColumnLights (0);
				return;
			}

			// Each tween runs from the opposite of its goal: the first goes 0 to 1, the next 1 to
			// 0, and so on.
			int nextGoalAlpha = goalAlpha == 1 ? 0 : 1;
            float alpha = nextGoalAlpha;

			_panelTweener = DOTween.To (() => alpha, x => alpha = x, goalAlpha, kFadeDuration)
				.Play ()
				.SetEase (Ease.Linear)
                .OnUpdate (() => OnAnimatePanelLightsUpdate (alpha))
				.OnComplete (() => AnimatePanelLights (++currentIteration, nextGoalAlpha)); 
        }

		void OnAnimateColumnLightsUpdate (float alpha, int currentLight) {
			// currentLight can equal Length on the fade-out-only step. The left array is indexed
			// with the right array's bounds.
			if (currentLight < _rightColumnLights.Length) {
				Color rightColor = new Color (1, 1, 1, alpha);

				_leftColumnLights [currentLight].color = rightColor;
				_rightColumnLights [currentLight].color = rightColor;
			}

			int previousLight = currentLight - 1;

			if (previousLight >= 0) {
				Color leftColor = new Color (1, 1, 1, 1 - alpha);

				_leftColumnLights [previousLight].color = leftColor;
				_rightColumnLights [previousLight].color = leftColor;
			}
		}

		void OnAnimatePanelLightsUpdate (float alpha) {
			foreach (Image panelLight in _panelLights) {
                panelLight.color = new Color (1, 1, 1, alpha);
			}
		}
	}
}
