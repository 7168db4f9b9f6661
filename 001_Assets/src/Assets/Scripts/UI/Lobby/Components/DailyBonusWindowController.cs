/*
 * Runs the daily bonus popup. Pressing spin sends a collect request to the server, then the wheel
 * spins to the sector the server returns, and the bonus parts are revealed one after another
 * before the player can collect. Control passes along a chain of callbacks: OnSpinButtonClicked,
 * OnDailyBonusDataLoaded, OnWheelSpinningFinished, then ShowMegaBonus, ShowFriendsBonus,
 * ShowConsecutiveBonus, ShowSum and ShowButtons, each started from the completion of the previous
 * tween. The server response is copied into the window model, and the later steps read it from
 * there. The player's chips and jokers are credited when the response arrives, before the wheel
 * stops and before Collect is pressed.
 */
using DG.Tweening;
using DG.Tweening.Core;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI.Atlas;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.CollectDailyBonus;
using PokerKO.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class DailyBonusWindowController : PopUpWindowControllerWithModel<DailyBonusWindowModel>
    {
        /// <summary>
        /// Length in seconds of the wheel rotation tween; the spin sound starts together with the
        /// rotation.
        /// </summary>
        private const float kFullSpinSoundDuration = 8.3f;
        /// <summary>
        /// Resource path format filled with a 1-based day number, e.g. day 3 gives "D3On", loaded
        /// as a Sprite through Resources.Load.
        /// </summary>
        private const string kConsecutiveDaysImageFormat = "D{0}On";
        /// <summary>
        /// Alpha that the wheel and spin-button masks fade to once the wheel stops.
        /// </summary>
        private const float kWheelMaskMaxAlpha = 0.7f;
        private const float kScalingDuration = 0.3f;
        /// <summary>
        /// Each revealed object starts at 1.3 times its scale and tweens back to its normal scale
        /// (a From tween) over kScalingDuration.
        /// </summary>
        private const float kScalingFactor = 1.3f;
        private const float kFadeDuration = 0.5f;
        /// <summary>
        /// Delay between pressing Collect and closing the window, while the coin animation plays.
        /// </summary>
        private const float kChipsAnimationDuration = 1f;
        /// <summary>
        /// Time the counter text takes to count linearly from 0 up to a bonus value.
        /// </summary>
        private const float kChipCountTweenDuration = 0.9f;

        [SerializeField]
        private ExtendedButton _spinButton;

        [SerializeField]
        private ExtendedButton _collectButton;

        [SerializeField]
        private Transform _wheel;

        [SerializeField]
        private CanvasGroup _resultPanel;

        [SerializeField]
        private Toggle _fbToggle;

        [SerializeField]
        private Text _shareText;

        [SerializeField]
        private Text _bonusSum;

        [SerializeField]
        private GameObject _sumGameObject;

        [SerializeField]
        private CanvasGroup _buttonsCanvasGroup;

        [SerializeField]
        private BonusObjectComponent _megaBonusObject;

        [SerializeField]
        private BonusObjectComponent _friendsBonusObject;

        [SerializeField]
        private BonusObjectComponent _consecutiveDaysBonusObject;

        [SerializeField]
        private GameObject _fbShareGameObject;

        [SerializeField]
        private GameObject _coinsAnimation;

        [SerializeField]
        private GameObject _arrowsAnimation;

        /// <summary>
        /// Indexed 0 to 2 by ShowButtons, which shows only the entry at Jokers - 1, so the array
        /// needs at least three entries.
        /// </summary>
        [SerializeField]
        private GameObject[] _jokers;

        [SerializeField]
        private Image _wheelMask;

        [SerializeField]
        private Image _spinButtonMask;

        /// <summary>
        /// ShowConsecutiveBonus lights the first ConsecutiveDaysCount entries, so the array must be
        /// at least that long.
        /// </summary>
        [SerializeField]
        private ExtendedImage[] _consecutiveDays;

        [SerializeField]
        private DailyBonusLightsController _dailyBonusLightsController;

        /// <summary>
        /// One text per wheel sector, filled from the model; needs at least as many entries as
        /// BaseNumberArray.
        /// </summary>
        [SerializeField]
        private Text[] _bonusSections;

        /// <summary>
        /// Count tween of the most recent AnimateText call. Each reveal step overwrites it, and
        /// OnClosed kills it.
        /// </summary>
        private Tweener _countTweener;

        private Tweener _scalingTweener;

        private bool _infoPanelButtonPointerReleased;

        protected override void OnStart()
        {
            base.OnStart();
            // The spin and toggle listeners live from OnStart to OnReleaseResources. The collect
            // listener is handled separately: ShowButtons adds it, and it is removed on click or
            // close.
            _spinButton.PointerClick.AddListener(OnSpinButtonClicked);
            _fbToggle.onValueChanged.AddListener(OnFBToggled);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Killing these tweens keeps their callbacks, such as OnWheelSpinningFinished, from
            // running after the window's resources are released.
            _wheel.DOKill();
            _wheelMask.DOKill();
            _spinButtonMask.DOKill();
            _resultPanel.DOKill();
            _spinButton.PointerClick.RemoveAllListeners();
            _fbToggle.onValueChanged.RemoveAllListeners();
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
            SoundManager.Instance.PlayEffect(SoundEffect.DailyBonusEnter, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
            // ShowButtons adds this listener again on every round, so removing it here keeps a
            // reopened window from calling OnCollectButtonClicked twice.
            _collectButton.PointerClick.RemoveAllListeners();
            // Only the tweens from the last AnimateText call are held here. Killing them stops the
            // reveal chain so no later step runs after the window closes.
            if (_countTweener != null)
            {
                _countTweener.Kill();
            }
            if (_scalingTweener != null)
            {
                _scalingTweener.Kill();
            }
            // DOKill on every reveal object also stops scale tweens from earlier steps that the
            // tweener fields no longer reference.
            _buttonsCanvasGroup.DOKill();
            _megaBonusObject.transform.DOKill();
            _friendsBonusObject.transform.DOKill();
            _consecutiveDaysBonusObject.transform.DOKill();
            _sumGameObject.transform.DOKill();
        }

        protected override void OnPopUpWindowModelApplied(DailyBonusWindowModel model)
        {
            base.OnPopUpWindowModelApplied(model);
            // With a null model the window keeps whatever state it already had.
            if (model == null)
            {
                return;
            }
            // The toggle starts on only when daily-bonus auto-publishing is enabled in the
            // settings and the publish permission is already granted.
            _fbToggle.isOn = model.GameSettings.FacebookAutoPublishStories.DailyBonus && FacebookController.HasPermissions(PublishPermissions.PublishActions);
            // Resets the window to its pre-spin look: result panel, sum and buttons are hidden,
            // and every amount shows 0.
            _arrowsAnimation.SetActive(true);
            _resultPanel.gameObject.SetActive(false);
            _sumGameObject.SetActive(false);
            _buttonsCanvasGroup.gameObject.SetActive(false);
            _megaBonusObject.BonusAmountText.text = UIService.FormatNumberWithThousandSeperator(0);
            _friendsBonusObject.BonusAmountText.text = UIService.FormatNumberWithThousandSeperator(0);
            _consecutiveDaysBonusObject.BonusAmountText.text = UIService.FormatNumberWithThousandSeperator(0);
            _shareText.text = AppConfig.TextsConfig.Config.DailyBonusStrings.Share;
            _bonusSum.text = UIService.FormatNumberWithThousandSeperator(0);
        }

        protected override void OnPopUpWindowModelChanged(DailyBonusWindowModel model)
        {
            // The loop is bounded by the config array, not by _bonusSections. The model builds
            // DailyBonusMegaBonusArray with one value per base number, so the two lengths match.
            for (int n = 0; n < AppConfig.DailyBonusConfig.Config.BaseNumberArray.Length; n++)
            {
                _bonusSections[n].text = model.DailyBonusMegaBonusArray[n].ToString();
            }
            // The share option is shown only to logged-in players.
            _fbShareGameObject.SetActive(model.GameSettings.IsLoggedIn);
        }

        /// <summary>
        /// Empty override: the Android back button has no effect on this window.
        /// </summary>
        protected override void OnAndroidBackButtonDown()
        {
        }

        private void OnFBToggled(bool arg)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // Turning the toggle on without publish permission starts a Facebook login. The
            // preference is saved only when that login succeeds.
            if (arg && !FacebookController.HasPermissions(PublishPermissions.PublishActions))
            {
                // The listener is removed while the login runs, so that resetting isOn to false
                // after a failed login does not call this handler again.
                // OnLoggedInWithPublishPermissions adds it back in either branch.
                _fbToggle.onValueChanged.RemoveAllListeners();
                FacebookController.Instance.Login(new LoginParams(PublishPermissions.PublishActions)).AddResponder(new Responder<FacebookLoginCommand>(delegate(FacebookLoginCommand obj)
                {
                    OnLoggedInWithPublishPermissions(obj);
                }));
            }
            else if (arg)
            {
                // The permission is already granted, so only the preference needs to be persisted.
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.DailyBonus = true;
                AppModel.Instance.Save();
            }
            else
            {
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.DailyBonus = false;
                AppModel.Instance.Save();
            }
        }

        private void OnLoggedInWithPublishPermissions(FacebookLoginCommand obj)
        {
            if (!obj.FinishedWithSuccess)
            {
                _fbToggle.isOn = false;
                _fbToggle.onValueChanged.AddListener(OnFBToggled);
                return;
            }
            AppModel.Instance.GameSettings.FacebookAutoPublishStories.DailyBonus = true;
            AppModel.Instance.Save();
            _fbToggle.onValueChanged.AddListener(OnFBToggled);
        }

        /// <summary>
        /// Reports the share to both analytics services, then posts a story whose description is
        /// formatted with TotalChips. CloseWindow calls it only for logged-in players with
        /// auto-publish turned on.
        /// </summary>
        private void PostFbStory()
        {
            AmazonAnalyticsController.Instance.FacebookShare(GetType());
            FirebaseAnalyticsController.Instance.FacebookShare(GetType());
            FacebookController.Instance.Post(new PostParams(AppConfig.StringsConfig.kFacebookURL, AppConfig.FacebookConfig.FormLink(string.Format(AppConfig.FacebookConfig.kDailyBonusLink)), AppConfig.FacebookConfig.kDailyBonusCaption, string.Format(AppConfig.FacebookConfig.kDailyBonusDescriptionFormat, PopUpWindowModel.TotalChips), AppConfig.FacebookConfig.kGameFeedName));
        }

        private void OnSpinButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            _arrowsAnimation.SetActive(false);
            // Disabling the button stops a second press from sending another collect request;
            // nothing in this class enables it again.
            _spinButton.enabled = false;
            // The same handler is passed for both responder outcomes, because
            // OnDailyBonusDataLoaded checks FinishedWithSuccess itself.
            PokerApp.Instance.Execute(OperationCode.CollectDailyBonus, new CollectDailyBonusMessage(PopUpWindowModel.FriendsCount)).AddResponder(new Responder<PokerRemoteCommand>(delegate(PokerRemoteCommand command)
            {
                OnDailyBonusDataLoaded(command);
            }, delegate(PokerRemoteCommand command)
            {
                OnDailyBonusDataLoaded(command);
            }));
        }

        private void OnDailyBonusDataLoaded(PokerRemoteCommand command)
        {
            // A failed request closes the window without spinning and leaves DailyBonusAvailable
            // unchanged.
            if (!command.FinishedWithSuccess)
            {
                Close();
                return;
            }
            // The bonus is marked as taken as soon as the server confirms it, before any animation
            // runs.
            AppModel.Instance.DailyBonusAvailable = false;
            AppModel.Instance.SetChanged();
            SoundManager.Instance.PlayEffect(SoundEffect.DailyBonusSpin, false);
            CollectDailyBonusResponseMessage collectDailyBonusResponseMessage = command.ResponseMessage as CollectDailyBonusResponseMessage;
            PopUpWindowModel.ConsecutiveDaysChips = collectDailyBonusResponseMessage.ConsecutiveDaysChips;
            PopUpWindowModel.ConsecutiveDaysCount = collectDailyBonusResponseMessage.ConsecutiveDaysCount;
            PopUpWindowModel.FriendsChips = collectDailyBonusResponseMessage.FriendsChips;
            PopUpWindowModel.Jokers = collectDailyBonusResponseMessage.Jokers;
            PopUpWindowModel.RouletteChips = collectDailyBonusResponseMessage.RouletteRollChips;
            PopUpWindowModel.TotalChips = collectDailyBonusResponseMessage.TotalChips;
            // Example with 8 sectors: each sector spans 45°, so roll index 3 gives 135°. The wheel
            // then turns by -(135 + 2160) = -2295°, which is six full turns (6 × 360) plus 135°.
            // With LocalAxisAdd the turn is relative to the current rotation, so the wheel lands
            // on the right sector only if it starts at its initial orientation.
            float sectorAngle = 360f / AppConfig.DailyBonusConfig.Config.BaseNumberArray.Length;
            float rollAngle = collectDailyBonusResponseMessage.RouletteRollIndex * sectorAngle;
            _wheel.DOLocalRotate(new Vector3(0f, 0f, -rollAngle - 2160f), kFullSpinSoundDuration, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine).Play().OnComplete(delegate
            {
                OnWheelSpinningFinished();
            });
            // Chips and jokers are credited here, before the wheel stops. PendingChips is also
            // raised by the same total.
            AppModel.Instance.PlayerProfile.UpdateChipsAmount(AppModel.Instance.PlayerProfile.Stats.Chips + PopUpWindowModel.TotalChips);
            AppModel.Instance.PlayerProfile.UpdateJokerAmount(AppModel.Instance.PlayerProfile.Jokers + PopUpWindowModel.Jokers);
            AppModel.Instance.PendingChips += PopUpWindowModel.TotalChips;
            AmazonAnalyticsController.Instance.DailyBonusCollected(collectDailyBonusResponseMessage);
            FirebaseAnalyticsController.Instance.DailyBonusCollected(collectDailyBonusResponseMessage);
        }

        /// <summary>
        /// Once the wheel stops, the masks dim and the lights start. The result panel fades in from
        /// alpha 0 (a From tween), and when that fade completes the reveal chain begins with
        /// ShowMegaBonus.
        /// </summary>
        private void OnWheelSpinningFinished()
        {
            _wheelMask.DOFade(kWheelMaskMaxAlpha, kFadeDuration).Play();
            _spinButtonMask.DOFade(kWheelMaskMaxAlpha, kFadeDuration).Play();
            _dailyBonusLightsController.StartLightsAnimation();
            _resultPanel.gameObject.SetActive(true);
            _resultPanel.DOFade(0f, kFadeDuration).From().Play().OnComplete(ShowMegaBonus);
            SoundManager.Instance.PlayEffect(SoundEffect.DailyBonusSpinFinished, false);
        }

        /// <summary>
        /// Each reveal step animates its own amount and, in the following step, turns on the
        /// previous object's Sign.
        /// </summary>
        private void ShowMegaBonus()
        {
            AnimateText(_megaBonusObject, PopUpWindowModel.RouletteChips, ShowFriendsBonus);
        }

        private void ShowFriendsBonus()
        {
            _megaBonusObject.Sign.SetActive(true);
            AnimateText(_friendsBonusObject, PopUpWindowModel.FriendsChips, ShowConsecutiveBonus);
        }

        private void ShowConsecutiveBonus()
        {
            _friendsBonusObject.Sign.SetActive(true);
            // Lights the first ConsecutiveDaysCount day images; for example, a count of 3 loads
            // D1On, D2On and D3On into entries 0 to 2.
            for (int i = 0; i < PopUpWindowModel.ConsecutiveDaysCount; i++)
            {
                _consecutiveDays[i].Image.sprite = Resources.Load<Sprite>(string.Format(kConsecutiveDaysImageFormat, i + 1));
            }
            AnimateText(_consecutiveDaysBonusObject, PopUpWindowModel.ConsecutiveDaysChips, ShowSum);
        }

        private void ShowSum()
        {
            _consecutiveDaysBonusObject.Sign.SetActive(true);
            // The sum is not a BonusObjectComponent, so it uses the GameObject overload and passes
            // _bonusSum as the text to count.
            AnimateText(_sumGameObject, PopUpWindowModel.TotalChips, _bonusSum, ShowButtons);
        }

        private void ShowButtons()
        {
            // The collect listener is added only here, so Collect cannot be used until every
            // reveal has finished.
            _collectButton.PointerClick.AddListener(OnCollectButtonClicked);
            _buttonsCanvasGroup.gameObject.SetActive(true);
            _buttonsCanvasGroup.DOFade(0f, kFadeDuration).From().Play();
            _megaBonusObject.SetActiveInfoButton();
            _friendsBonusObject.SetActiveInfoButton();
            _consecutiveDaysBonusObject.SetActiveInfoButton();
            // Shows at most one joker image, the one at index Jokers - 1. For example, Jokers = 2
            // shows only _jokers[1], while 0 or any value above 3 hides all three.
            for (int i = 0; i < 3; i++)
            {
                if (i == PopUpWindowModel.Jokers - 1)
                {
                    _jokers[i].SetActive(true);
                }
                else
                {
                    _jokers[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Pops the object in from its enlarged scale. The count tween is started only from the
        /// scale tween's completion, so the text counts from 0 to finalValue after the pop-in, and
        /// then nextStep runs.
        /// </summary>
        private void AnimateText(GameObject scaledGameObject, int finalValue, Text textComponent, System.Action nextStep)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.DailyBonusTextAppearing, false);
            // The counter sound plays only for positive amounts. A zero amount still runs the full
            // count tween and continues the chain.
            if (finalValue > 0)
            {
                SoundManager.Instance.PlayEffect(SoundEffect.DailyBonusCounter, false);
            }
            scaledGameObject.SetActive(true);
            int chipsCount = 0;
            _scalingTweener = scaledGameObject.transform.DOScale(scaledGameObject.transform.localScale * kScalingFactor, kScalingDuration).From();
            _countTweener = DOTween.To(() => chipsCount, delegate(int x)
            {
                chipsCount = x;
            }, finalValue, kChipCountTweenDuration).SetEase(Ease.Linear).OnUpdate(delegate
            {
                textComponent.text = chipsCount.ToString();
            })
                .OnComplete(delegate
                {
                    ActionUtils.SafeInvoke(nextStep);
                });
            _scalingTweener.Play().OnComplete(delegate
            {
                _countTweener.Play();
            });
        }

        private void AnimateText(BonusObjectComponent bonusObject, int finalValue, System.Action nextStep)
        {
            AnimateText(bonusObject.gameObject, finalValue, bonusObject.BonusAmountText, nextStep);
        }

        private void OnCollectButtonClicked()
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            SoundManager.Instance.PlayEffect(SoundEffect.CollectCoinBurst, false);
            // The listener is removed on the first tap, so repeated taps cannot schedule more than
            // one close.
            _collectButton.PointerClick.RemoveAllListeners();
            _coinsAnimation.SetActive(true);
            ExecuteAfterDelay(kChipsAnimationDuration, CloseWindow);
        }

        private void CloseWindow()
        {
            // Reads the settings held by the model; a story is posted only when the player is
            // logged in and auto-publish is on.
            if (PopUpWindowModel.GameSettings.IsLoggedIn && PopUpWindowModel.GameSettings.FacebookAutoPublishStories.DailyBonus)
            {
                PostFbStory();
            }
            Close();
        }
    }
}
