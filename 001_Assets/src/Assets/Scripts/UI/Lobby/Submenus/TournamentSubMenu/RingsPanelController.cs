/*
 * Fills the rings panel from one TournamentRing. Every ring controller is set against the level,
 * and the ring at the current level gets a partial mask. The reward box shows the next ring's
 * sprite tinted in the tournament colour. While Level is below RingLevelsQuantity, the in-progress
 * panel shows a pointer under the current ring, a slider, a count and a tip; when Level equals
 * that count, the all-open panel shows instead.
 */
using System;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu {
	public sealed class RingsPanelController : MGComponentWithModel<TournamentRing> {
		[SerializeField]
		private GameObject _panelInProgress;

		[SerializeField]
		private GameObject _panelAllOpen;

		[SerializeField]
		private Transform _ringPointer;

		[SerializeField]
		private Slider _ringProgress;

		[SerializeField]
		private Text _ringProgressText;

		[SerializeField]
		private Text _tipInProgress;

		[SerializeField]
		private Text _allOpenTip;

		[SerializeField]
		private ExtendedImage _boxRing;

		[SerializeField]
		private Image _boxRingGlow;

		[SerializeField]
		private Image _boxGlow;

		[SerializeField]
		private Image _boxTopGlow;

		/// <summary>
		/// The loop in OnModelChanged passes each element its array position as the ring index.
		/// </summary>
		[SerializeField]
		private RingController[] _rings = new RingController[AppConfig.TournamentConfig.RingLevelsQuantity];

		protected override void OnModelChanged(TournamentRing model) {
            TournamentInfo tournamentInfo = 
                AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Type];

            // The tip is cleared first, so the all-open state shows no leftover in-progress text.
            _tipInProgress.text = string.Empty;
            _allOpenTip.text = AppConfig.TextsConfig.Config.TournamentInfoStrings.AllRingsUnlocked;

            // With Level equal to RingLevelsQuantity (5 of 5, say), this stays at the last index,
            // 4; both of its uses are still guarded by Level < RingLevelsQuantity.
            int currentLevel = Math.Min(model.Level, AppConfig.TournamentConfig.RingLevelsQuantity - 1);

            for (int i = 0; i < _rings.Length; i++)
            {
                _rings[i].SetRing(i, model.Type, model.Level);
            }
            
            if (model.Level < AppConfig.TournamentConfig.RingLevelsQuantity)
            {
	            _rings[currentLevel].SetRingMask(model);
            }

            Color tournamentColor = AppConfig.ColorsConfig.TournamentColors[model.Type];
            // The ring number starts at 1 and is clamped to 1..RingLevelsQuantity: Level 0 gives
            // 1, Level 2 gives 3, and Level 5 of 5 stays 5, reusing the last ring's sprite.
            int nextLevel = Mathf.Clamp((model.Level + 1), 1, AppConfig.TournamentConfig.RingLevelsQuantity);

            string nextBoxName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat,
                                               model.Type,
                                               nextLevel);
            Sprite nextBoxSprite = Resources.Load<Sprite>(nextBoxName);

            _boxRing.Image.sprite = nextBoxSprite;
            _boxRingGlow.color = tournamentColor;
            _boxGlow.color = tournamentColor;
            _boxTopGlow.color = tournamentColor;

            _panelInProgress.SetActive(model.Level < AppConfig.TournamentConfig.RingLevelsQuantity);
            _panelAllOpen.SetActive(model.Level == AppConfig.TournamentConfig.RingLevelsQuantity);

            if (model.Level < AppConfig.TournamentConfig.RingLevelsQuantity)
            {
                // The pointer is moved under the current ring, and its local x is set to 0 while y
                // and z are kept.
                _ringPointer.SetParent(_rings[currentLevel].transform);
                _ringPointer.localPosition = new Vector3(0f, _ringPointer.localPosition.y, _ringPointer.localPosition.z);
                _ringProgress.minValue = 0;
                _ringProgress.maxValue = tournamentInfo.RingProgressRequirementByLevel[model.Level];

                // A requirement above 1 selects the plural tip and a requirement of 1 the single
                // one; the requirement is also the format argument.
                string tip = tournamentInfo.RingProgressRequirementByLevel[model.Level] > 1 ? AppConfig.TextsConfig.Config.TournamentInfoStrings.MultipleVictoriesRingsTip : AppConfig.TextsConfig.Config.TournamentInfoStrings.SingleVictoryRingsTip;
                _tipInProgress.text = string.Format(tip, 
                                                    tournamentInfo.RingProgressRequirementByLevel[model.Level]);

                // The slider runs from 0 to the requirement. Example: progress 2 of 3 sets value
                // 2, and the text shows both numbers through the progress format.
                _ringProgress.value = model.Progress;
                _ringProgressText.text = string.Format(AppConfig.StringsConfig.kRingProgressFormat,
                                                       model.Progress,
                                                       tournamentInfo.RingProgressRequirementByLevel[model.Level]);
            }
        }
	}
}
