/*
 * Fades a list of canvas groups out. It makes them non-interactive, tweens one shared alpha
 * linearly from 1 to 0 over one second, and copies that value to every group on each update. When
 * the tween completes, it deactivates their game objects. Killing the tweener on release stops
 * those callbacks.
 */
using System.Collections.Generic;
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI.Game.Components
{
	public sealed class FadingUIController : MGComponent
	{
		private const float kFadeDuration = 1f;

		[SerializeField]
		private List<CanvasGroup> _fadingCanvasGroups;
		private Tweener _fadingTweener;
		
		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			
			if (null != _fadingTweener)
			{
				_fadingTweener.Kill();
			}
		}

		public void StartFading()
		{
			_fadingCanvasGroups.ForEach(cg => { cg.interactable = false; });
			var alpha = 1f;
			_fadingTweener = DOTween.To(() => alpha, x => alpha = x, 0, kFadeDuration)
				.Play()
				.SetEase(Ease.Linear)
				.OnUpdate(() => { _fadingCanvasGroups.ForEach(cg => { cg.alpha = alpha; }); })
				.OnComplete(() => { _fadingCanvasGroups.ForEach(cg => { cg.gameObject.SetActive(false); }); });
		}
	}
}
