/*
 * Table cell that shows one tournament ring for a GameType and level in one of two layouts. The
 * active layout has a progress slider, a progress text and cyan glows. The inactive layout is
 * either selectable, with equip text, a glow and a clickable button, or locked, with a masked
 * image and a disabled button. An empty model hides the whole GameObject and a real model shows it
 * again. Ring sprites are loaded from Resources by a name formatted from type and level.
 */
using PokerKO.UI.Components.Table;
using UnityEngine;
using SyroLio.UI.Atlas;
using UnityEngine.UI;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Components.TournamentRingInfo
{
	public sealed class TournamentRingInfoCell : TableCellController<TournamentRingInfoCellModel>
	{
		#region Inspector fields

		[SerializeField]
		private GameObject _activeLevel;
		[SerializeField]
		private GameObject _inactiveLevel;

		[SerializeField]
		private Slider _progressSlider;
		[SerializeField]
		private Text _progressText;

		[SerializeField]
		private ExtendedImage _activeRingImage;
		[SerializeField]
		private ExtendedImage _inactiveRingImage;
		[SerializeField]
		private ExtendedImage _maskedInactiveRingImage;

		#region Active ring


		[SerializeField]
		private Image _activeRingGlowImage;
		[SerializeField]
		private Image _inactiveRingGlowImage;
		[SerializeField]
		private Image _boxGlowImage;
		[SerializeField]
		private Image _boxTopGlowImage;
		#endregion

		#region Inactive ring

		[SerializeField]
		private Text _equipText;

		#endregion
		#endregion

		#region Table Cell Controller Implementation
		protected override void OnCellModelChanged(TournamentRingInfoCellModel cellModel)
		{
			// Shown again because OnApplyEmptyCellModel hides the object.
			gameObject.SetActive(true);
			if (cellModel.IsActiveRing)
			{
				SetActiveRing();
			}
			else
			{
				SetInactiveRing();
			}
		}

		protected override void OnApplyEmptyCellModel()
		{
			gameObject.SetActive(false);
		}
		#endregion

		#region Privath Methods

		void SetActiveRing()
		{
			_inactiveLevel.SetActive(false);
			_activeLevel.SetActive(true);

			_progressSlider.minValue = 0;
			// RingProgressRequirementByLevel is indexed by Level - 1, so Level is 1-based; level 3
			// reads element 2, and level 0 would throw.
			_progressSlider.maxValue = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[CellModel.Type].RingProgressRequirementByLevel[CellModel.Level - 1];
			_progressSlider.value = CellModel.Progress;
			// The text shows the progress against the same requirement used as the slider maximum.
			_progressText.text = string.Format(AppConfig.StringsConfig.kRingProgressFormat, CellModel.Progress, AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[CellModel.Type].RingProgressRequirementByLevel[CellModel.Level - 1]);

			string ringImageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, CellModel.Type, CellModel.Level);
			_activeRingImage.Image.sprite = Resources.Load<Sprite>(ringImageName);
			_activeRingGlowImage.color = AppConfig.ColorsConfig.Cyan;

			_boxGlowImage.color = AppConfig.ColorsConfig.Cyan;
			_boxTopGlowImage.color = AppConfig.ColorsConfig.Cyan;
		}

		void SetInactiveRing()
		{
			_activeLevel.SetActive(false);
			_inactiveLevel.SetActive(true);
			Button.interactable = !CellModel.IsLockedRing;
	
			// Levels of 1 or below use the level-1 sprite, so level 0 still resolves to a sprite
			// name.
			string ringImageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, CellModel.Type, CellModel.Level <= 1 ? 1 : CellModel.Level);
			if (!CellModel.IsLockedRing)
			{
				// Only an unlocked ring gets its click handler rebound.
				ReassignButtonClickHandler();
			}
			_equipText.text = AppConfig.TextsConfig.Config.RingSelectionStrings.AddToAvatar;
			_equipText.gameObject.SetActive(!CellModel.IsLockedRing);
			_maskedInactiveRingImage.gameObject.SetActive(CellModel.IsLockedRing);
			_inactiveRingGlowImage.gameObject.SetActive(!CellModel.IsLockedRing);
			// One sprite feeds both the masked and the plain inactive image; which of them shows
			// depends on the locked flag set above.
			var deffImage = Resources.Load<Sprite>(ringImageName);

			_maskedInactiveRingImage.Image.sprite = deffImage;
			_inactiveRingGlowImage.color = AppConfig.ColorsConfig.Cyan;
			_inactiveRingImage.Image.sprite = deffImage;
		}
		#endregion
	}
}
