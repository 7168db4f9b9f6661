/*
 * Shows one bracket slot: the name, a profile with tinted glow, a stats panel toggled by a button,
 * a result panel for winners, and a connector line that fills toward the next round. Applying a
 * model resets the glow, the stats panel and the connector fill. Each change repaints from the
 * user model. A winner whose connector is still empty gets it filled once, animated only for the
 * local player's latest match.
 */
using DG.Tweening;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Submenus.TournamentSubMenu;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentUserController : MGComponentWithModel<TournamentUserModel>
    {
        /// <summary>
        /// Length in seconds of the animated connector fill.
        /// </summary>
        private const float kFillDuration = 2.1f;

        [SerializeField]
        private ColoredProfileController _profileController;

        [SerializeField]
        private PlayerStatsController _playerStatsController;

        [SerializeField]
        private Text _name;

        [SerializeField]
        private GameObject _resultPanel;

        [SerializeField]
        private Image _resultPanelGlow;

        [SerializeField]
        private Text _resultText;

        [SerializeField]
        private Image _emptyConnectorMask;

        [SerializeField]
        private Image _filledConnectorMask;

        [SerializeField]
        private Image _connectorLineGlow;

        [SerializeField]
        private Image _statsGlow;

        [SerializeField]
        private ExtendedButton _statsButton;

        public Image[] GlowingImages
        {
            // Returns a new array on each call, holding the four graphics the tree's glow command
            // animates.
            get { return new Image[] { _statsGlow, _resultPanelGlow, _connectorLineGlow, _profileController.AvatarGlow }; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            _resultText.color = Color.black;

            _statsButton.PointerClick.AddListener(OnStatsSelected);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _statsButton.PointerClick.RemoveAllListeners();

            // Killing without completing means OnFillUpAnimationFinished does not run after
            // release.
            _filledConnectorMask.DOKill(false);
            _connectorLineGlow.DOKill(false);
        }

        public void NormalConnectorFill()
        {
            _emptyConnectorMask.gameObject.SetActive(false);
            _filledConnectorMask.fillAmount = 1.0f;
        }

        public void AnimatedConnectorFill()
        {
            // The line glow stays off until the fill completes and OnFillUpAnimationFinished turns
            // it back on.
            _connectorLineGlow.enabled = false;
            _filledConnectorMask.DOFillAmount(1.0f, kFillDuration).Play().
                OnComplete(OnFillUpAnimationFinished);
        }

        protected override void OnApplyModel(TournamentUserModel model)
        {
            base.OnApplyModel(model);

            _profileController.SetActiveGlow(false);
            _playerStatsController.gameObject.SetActive(false);

            // Starts empty; a winning model fills it later in OnModelChanged.
            _filledConnectorMask.fillAmount = 0.0f;
        }

        protected override void OnModelChanged(TournamentUserModel model)
        {
            _playerStatsController.Model = model.User;
            _profileController.Model = model.User;

            _name.text = model.User == null ? string.Empty : model.User.UserName;
            // The stats button responds only once a profile has loaded.
            _statsButton.enabled = null != model.User;

            Color32 color = AppConfig.ColorsConfig.TournamentColors[model.GameType];
            _connectorLineGlow.color = color;
            _statsGlow.color = color;
            _profileController.SetGlowColor(color);

            // Losers are darkened without glow, and a loaded user who has not lost gets glow. An
            // empty slot keeps the glow that OnApplyModel switched off.
            if (model.IsLoser)
            {
                _profileController.SetActiveGlow(false);
                _profileController.DarkenProfileColor();
            }
            else if (model.User != null)
            {
                _profileController.SetActiveGlow(true);
            }

            _resultPanel.SetActive(model.IsWinner);

            if (!model.IsWinner)
                return;

            _resultPanelGlow.color = color;
            _resultText.text = string.Format(AppConfig.TextsConfig.Config.TournamentSceneStrings.GameResultFormat, model.UserScore, model.OpponentScore);

            // Fills only once per user model. When the local player won their latest match the
            // fill is animated; a win in an earlier round, or another player's win, fills
            // instantly. Later changes skip this block.
            if (!string.IsNullOrEmpty(model.UserID) && !model.ConnectorWasFilled)
            {
                if (model.UserID == AppModel.Instance.PlayerID)
                {
                    if (model.IsLatestFinishedMatch)
                    {
                        AnimatedConnectorFill();
                    }
                    else
                    {
                        NormalConnectorFill();
                    }


                }
                else
                {
                    NormalConnectorFill();
                }

                model.ConnectorWasFilled = true;
            }
        }

        private void OnFillUpAnimationFinished()
        {
            _emptyConnectorMask.gameObject.SetActive(false);
            _connectorLineGlow.enabled = true;
        }

        private void OnStatsSelected()
        {
            _playerStatsController.gameObject.SetActive(!_playerStatsController.gameObject.activeSelf);
        }
    }
}
