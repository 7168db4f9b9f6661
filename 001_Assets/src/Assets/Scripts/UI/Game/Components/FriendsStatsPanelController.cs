/*
 * Shows the victory count formatted with thousands separators and slides its moving part to local
 * x 0 over 0.3 seconds. Release kills that tween.
 */
using DG.Tweening;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	public sealed class FriendsStatsPanelController : MGComponent
	{
		[SerializeField]
		private Text _winsAmount;

		private const float kMoviginDuration = 0.3f;
		[SerializeField] private Transform _movingPart;

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			_movingPart.DOKill();
		}

		public void SetVictories(int victories)
		{
			_winsAmount.text = UIService.FormatNumberByThousands(victories);
			_movingPart.DOLocalMoveX(0f, kMoviginDuration).Play();;
		}
	}
}
