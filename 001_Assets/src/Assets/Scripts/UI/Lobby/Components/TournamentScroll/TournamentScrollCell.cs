/*
 * Drives one tournament card in the lobby's rotating scroll. The first model applied builds the
 * game-type icon, and each model change refreshes the buy-in, prize, level requirement, ring image
 * and tint. The owning scroll calls FadeIn, FadeOut, Animate and ResetAnimation as the card moves
 * between slots. Clicks on the card's button are forwarded through TournamentSelected with the
 * cell itself as argument, so the listener decides what a click means. Visibility is handled
 * through the CanvasGroup alpha and the GameObject's active state. A single fade-out tween is
 * tracked so repeated requests don't stack.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.TournamentIcons;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.TournamentScroll
{
    [ActivationWithModel]
    public sealed class TournamentScrollCell : MGComponentWithModel<TournamentScrollCellModel>
    {
        private const string kBuyInFormat = "${0}";
        private const float kFadeDuration = 0.3f;

        /// <summary>
        /// Raised on every button click regardless of availability, so the listener has to check
        /// the cell's slot and state itself.
        /// </summary>
        public event Action<TournamentScrollCell> TournamentSelected;

        [SerializeField]
        private Transform _tournamentImageParent;
        [SerializeField]
        private Text _prize;
        [SerializeField]
        private Text _prizeCaption;
        [SerializeField]
        private ExtendedButton _button;
        [SerializeField]
        private Text _buyInCaption;
        [SerializeField]
        private Text _buyInSum;
        [SerializeField]
        private Text _levelRequirementText;
        [SerializeField]
        private SyroLio.UI.Atlas.ExtendedImage _ringImage;
        [SerializeField]
        private GameObject _levelRequirementGameObject;
        /// <summary>
        /// Graphics tinted white or the closed-tournament colour. The icon's own colourable
        /// graphics are appended to this list when the icon is built.
        /// </summary>
        [SerializeField]
        private List<Graphic> _colorableElements;
        [SerializeField]
        private CanvasGroup _canvasGroup;
        [SerializeField]
        private GameObject _sparkleAnimation;

        private TournamentIconController _tournamentIcon;
        /// <summary>
        /// Non-null only while a fade-out is running. FadeIn and FadeOut check it to avoid stacking
        /// tweens.
        /// </summary>
        private Tweener _fadeOutTween;

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _button.PointerClick.RemoveAllListeners();

            // Kills any fade on the canvas group so no completion callback deactivates the cell
            // after its resources are released.
            _canvasGroup.DOKill();
        }

        protected override void OnApplyModel(TournamentScrollCellModel model)
        {
            base.OnApplyModel(model);

            // The icon is built once per cell. Later models, even of another game type, keep the
            // first icon and only refresh through OnModelChanged.
            if (model == null || _tournamentIcon != null)
            {
                return;
            }

            _button.PointerClick.RemoveAllListeners();

            // The icon prefab type is looked up by the model's game type in the tournament config.
            _tournamentIcon = (TournamentIconController)PrefabFactory.CreateInstance(AppConfig.TournamentConfig.IconControllerTypeByTournamentType[model.GameType]);
            _tournamentIcon.transform.SetParent(_tournamentImageParent, false);
            _tournamentIcon.transform.localPosition = Vector3.zero;
            _tournamentIcon.transform.localScale = Vector3.one;
            _tournamentIcon.ResetAnimation();
            // Adding the icon's graphics here lets OnModelChanged tint the icon together with the
            // rest of the card.
            _colorableElements.AddRange(_tournamentIcon.ColorableElements);

            _button.PointerClick.RemoveListener(OnTournamentButtonClicked);
            _button.PointerClick.AddListener(OnTournamentButtonClicked);
        }

        protected override void OnModelChanged(TournamentScrollCellModel model)
        {
            var tournamentInfo = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.GameType];

            _buyInCaption.text = AppConfig.TextsConfig.Config.LobbySceneStrings.TournamentScrollBuyIn;
            _buyInSum.text = string.Format(kBuyInFormat, UIService.FormatNumberWithThousandSeperator(tournamentInfo.BuyIn));

            var prizeString = string.Format(AppConfig.StringsConfig.kTournamentPrizeFormat, UIService.FormatNumberByThousands(tournamentInfo.Prize));
            _prize.text = prizeString;
            // The caption format receives the first-prize caption, the prize text's font size and
            // the prize string, so the config format decides how they combine.
            _prizeCaption.text = string.Format(AppConfig.StringsConfig.kTournamentPrizeCaptionFormat, 
                                                AppConfig.TextsConfig.Config.TournamentResultStrings.TournamentFirstPrize,
                                                _prize.fontSize,
                                                prizeString);

            // The level requirement is shown only while the tournament is locked for this player.
            _levelRequirementGameObject.SetActive(!model.IsAvailable);
            _levelRequirementText.text = string.Format(AppConfig.TextsConfig.Config.LobbySceneStrings.TournamentScrollLevel, tournamentInfo.LevelRequirement);

            // The ring image index is the next ring level, capped at the configured count. For
            // example, ring level 0 loads image 1, and with 5 levels configured a ring at level 5
            // still loads image 5.
            var ringImageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, model.GameType, Math.Min(model.Ring.Level + 1, AppConfig.TournamentConfig.RingLevelsQuantity));
            _ringImage.Image.sprite = Resources.Load<Sprite>(ringImageName);

            // Locked tournaments get the closed colour on every listed graphic, icon graphics
            // included.
            foreach (var graphic in _colorableElements)
            {
                var newColor = model.IsAvailable ? Color.white : (Color)AppConfig.ColorsConfig.kClosedTournamentColor;
                graphic.color = newColor;
            }
        }

        public void Animate(Canvas canvas)
        {
            gameObject.SetActive(true);

            // Locked tournaments, and cells whose icon was never built, are activated but not
            // animated.
            if (Model.IsAvailable && null != _tournamentIcon)
            {
                _tournamentIcon.Animate(canvas);
                _sparkleAnimation.SetActive(true);
            }
        }

        public void ResetAnimation()
        {
            if (null != _tournamentIcon)
            {
                _tournamentIcon.ResetAnimation();
                _sparkleAnimation.SetActive(false);
            }
        }

        /// <summary>
        /// There is no tween for fading in. Any running fade-out is cancelled so its completion
        /// can't deactivate the cell, then alpha snaps to 1.
        /// </summary>
        public void FadeIn()
        {
            if (_fadeOutTween != null)
            {
                _fadeOutTween.Kill();
                _fadeOutTween = null;
            }

            gameObject.SetActive(true);
            _canvasGroup.alpha = 1f;
        }

        public void FadeOut()
        {
            // A second call while a fade is running is ignored, so the 0.3 s duration isn't
            // restarted.
            if (_fadeOutTween == null)
            {
                _fadeOutTween = _canvasGroup.DOFade(0f, kFadeDuration).Play().OnComplete(OnFadeOutFinished);
            }
        }

        private void OnFadeOutFinished()
        {
            // Clearing the tween lets a later FadeOut start again.
            gameObject.SetActive(false);
            _fadeOutTween = null;
        }

        private void OnTournamentButtonClicked()
        {
            TournamentSelected.SafeInvoke(this);
        }
    }
}
