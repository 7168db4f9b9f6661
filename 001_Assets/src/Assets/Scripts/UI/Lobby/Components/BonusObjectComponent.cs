/*
 * Shows one daily bonus entry with an info panel opened by pressing a button. At start it looks up
 * the caption and description for its BonusType. It then hides itself, its sign and its info
 * panel, and leaves the info button inactive and transparent. SetActiveInfoButton later fades the
 * button in. Pressing the button opens the panel, and the next mouse press after that press is
 * released closes it.
 */
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using DG.Tweening;
using static PokerKO.Configs.DailyBonusStrings;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class BonusObjectComponent : MGComponent
    {
        /// <summary>
        /// Seconds for the info button's fade-in.
        /// </summary>
        private const float kFadeDuration = 0.5f;

        #region Private Fields

        [SerializeField]
        private BonusType BonusType;
        [SerializeField]
        public GameObject Sign;
        [SerializeField]
        private BonusInfoPanel InfoPanel;
        [SerializeField]
        private Text Caption;
        [SerializeField]
        public Text BonusAmountText;
        [SerializeField]
        private ExtendedButton InfoPanelButton;
        [SerializeField]
        private CanvasGroup InfoButtonCanvasGroup;
        /// <summary>
        /// Set on pointer up, so OnUpdate closes the panel only on a press that follows the release
        /// of the opening press.
        /// </summary>
        private bool _infoButtonPointerReleased;

        #endregion

        #region Protected Methods

        protected override void OnStart()
        {
            base.OnStart();
            Caption.text = AppConfig.TextsConfig.Config.DailyBonusStrings.BonusMap[BonusType].Caption;
            Sign.SetActive(false);
            // The whole object starts hidden and has to be activated from outside to appear.
            gameObject.SetActive(false);
            InfoPanelButton.interactable = false;
            InfoButtonCanvasGroup.alpha  = 0.0f;
            InfoPanel.gameObject.SetActive(false);
            InfoPanel.SetText(Caption.text, AppConfig.TextsConfig.Config.DailyBonusStrings.BonusMap[BonusType].Description);
            InfoPanelButton.PointerDown.AddListener(OnStatsPointerDown);
            InfoPanelButton.PointerUp.AddListener(OnStatsPointerUp);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // GetMouseButtonDown is true for one frame per press anywhere on screen, so any new
            // click closes an open panel once the opening press is released.
            if (InfoPanel.gameObject.activeSelf && Input.GetMouseButtonDown(0))
            {
                if (_infoButtonPointerReleased)
                {
                    // Restores the pointer-down listener removed in OnStatsPointerDown, so the
                    // button can open the panel again.
                    InfoPanelButton.PointerDown.AddListener(OnStatsPointerDown);
                    InfoPanel.gameObject.SetActive(false);
                }
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            InfoPanelButton.PointerDown.RemoveAllListeners();
            InfoPanelButton.PointerUp.RemoveAllListeners();
            // Stops a running fade on the canvas group so it does not outlive this component.
            InfoButtonCanvasGroup.DOKill();
        }

        public void SetActiveInfoButton()
        {
            InfoPanelButton.interactable = true;
            InfoButtonCanvasGroup.DOFade(1f, kFadeDuration).Play();
        }

        #endregion

        #region Private Methods

        private void OnStatsPointerDown()
        {
            _infoButtonPointerReleased = false;
            // Removing every PointerDown listener stops further presses from reopening the panel
            // until OnUpdate closes it and adds the listener back.
            InfoPanelButton.PointerDown.RemoveAllListeners();
            InfoPanel.gameObject.SetActive(true);
        }

        private void OnStatsPointerUp()
        {
            _infoButtonPointerReleased = true;
        }
        #endregion
    }
}
