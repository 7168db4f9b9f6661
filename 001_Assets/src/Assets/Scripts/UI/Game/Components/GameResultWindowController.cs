/*
 * Runs the end-of-match popup. Applying a model reports the game-over data to the analytics
 * controllers and hides every part of the window. It then reveals the window in a chain of tweens,
 * where each tween's OnComplete starts the next step: the result caption, the score, the profiles
 * with counted-up rewards, the buttons, and finally the virtual OnButtonsShown hook. The Facebook
 * toggle writes auto-publish flags into the saved app settings, and logs in for publish
 * permissions first when needed. A separate button switches between the result panel and a view of
 * the table, and closing the window kills the profile and reward tweens.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.Net.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
    /// <summary>
    /// Abstract: subclasses react to the end of the reveal chain through OnButtonsShown and can
    /// read IsInspectingTable.
    /// </summary>
    public abstract class GameResultWindowController : PopUpWindowControllerWithModel<GameResultWindowModel>
    {
        [SerializeField]
        private ExtendedButton _inspectTableButton;
        [SerializeField]
        private Text _inspectTableButtonText;

        [SerializeField]
        protected Toggle _fbToggle;

        [SerializeField]
        protected GameObject _fbToggleGameObject;

        [SerializeField]
        private Text _shareText;

        [SerializeField]
        private Text _scoreText;

        [SerializeField]
        private Text _resultText;

        [SerializeField] 
        private Text _rewardTextLine1;
        [SerializeField] 
        private Text _rewardTextLine2;
        [SerializeField] 
        private Text _rewardTextLine3;

        [SerializeField]
        private Text _userName;

        [SerializeField]
        private ProfileController _userProfileController;

        [SerializeField]
        private Text _userHighHandText;

        [SerializeField]
        private HandRankController _userHighHand;

        [SerializeField]
        private Text _enemyName;

        [SerializeField]
        private Text _enemyHighHandText;

        [SerializeField]
        private ProfileController _enemyProfileController;

        [SerializeField]
        private HandRankController _enemyHighHand;

        [SerializeField]
        private GameObject _resultGameObject;

        [SerializeField]
        private GameObject _scoreGameObject;

        [SerializeField]
        private GameObject _buttonsGameObject;

        [SerializeField] 
        private CanvasGroup _mainPanel;

        private const float kDelayBetweenRevealingSteps = 0.5f;
        private const float kScalingDuration = 0.2f;
        private const float kButtonsScalingFactor = 0.1f;
        private const float kProfileMovingDuration = 0.2f;
        private const float kRewardTweenDuration = 0.5f;
        /// <summary>
        /// Punch amplitude for the result caption; the score and the buttons use the smaller
        /// kButtonsScalingFactor.
        /// </summary>
        private const float kScalingFactor = 0.2f;
        /// <summary>
        /// Profiles start this many local units away from their resting X and slide in: the user
        /// from the left, the enemy from the right.
        /// </summary>
        private const int kOffScreenDeltaPositionX = 500;

        /// <summary>
        /// For example, a UserScore of 3 and an OpponentScore of 1 give "3 : 1".
        /// </summary>
        private const string kScoreFormat = "{0} : {1}";

        /// <summary>
        /// Nothing shown resets this flag, so a reopened window keeps its last inspection state;
        /// OnPopUpStart applies the flag rather than clearing it.
        /// </summary>
        protected bool IsInspectingTable { get; private set; }
        /// <summary>
        /// Kept so OnClosed can kill the reward count-up; stays null until ShowRewards has run
        /// once.
        /// </summary>
        private Sequence _rewardsSequence;

        protected override void OnStart()
        {
            base.OnStart();
            // Added once here and removed in OnReleaseResources; OnFBToggled also drops all toggle
            // listeners while a login is pending, and OnLoggedInWithPublishPermissions adds this
            // one back.
            _fbToggle.onValueChanged.AddListener(OnFBToggled);
            _inspectTableButton.PointerClick.AddListener(OnInspectTableToggled);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _fbToggle.onValueChanged.RemoveAllListeners();
            _inspectTableButton.PointerClick.RemoveAllListeners();
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            // The flag starts false, so the first opening shows the main panel and disables
            // CreatorCanvas.
            ToggleTableInspectionState();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);

            // Only the profile slide-ins and the reward sequence are killed here; the punch tweens
            // are not, and their callbacks instead return early when there is no model.
            _userProfileController.transform.DOKill();
            _enemyProfileController.transform.DOKill();

            if (_rewardsSequence != null)
            {
                _rewardsSequence.Kill();
            }
        }

        protected override void OnPopUpWindowModelApplied(GameResultWindowModel model)
        {
            base.OnPopUpWindowModelApplied(model);
            // With a null model the base handler still runs, but nothing is reset and the reveal
            // chain does not start.
            if (model == null)
            {
                return;
            }
            MonoSingleton<AmazonAnalyticsController>.Instance.GameResult(model.GameOverMessage, model.MatchSettings);
            MonoSingleton<FirebaseAnalyticsController>.Instance.GameResult(
                model.GameOverMessage,
                model.MatchSettings);
            MonoLog.Log(MonoLogChannel.Game, string.Format("game over message={0}", JSonSerializer.Serialize(model.GameOverMessage, true)));
            // A forfeit by either side blanks the highest-hand captions here and the score line in
            // ShowScore.
            bool isForfeit = model.GameOverMessage.IsForfeit || model.GameOverMessage.IsEnemyForfeit;

            _enemyProfileController.Model = model.EnemyStats.Profile;
            _userProfileController.Model = model.UserStats.Profile;
            // Everything is hidden before the reveal chain starts, so each applied model replays
            // the animation from a blank window. The reward lines are cleared because ShowRewards
            // writes only the lines it uses.
            _enemyProfileController.gameObject.SetActive(false);
            _userProfileController.gameObject.SetActive(false);
            _rewardTextLine1.text = string.Empty;
            _rewardTextLine2.text = string.Empty;
            _rewardTextLine3.text = string.Empty;
            _buttonsGameObject.SetActive(false);
            _resultGameObject.SetActive(false);
            _scoreGameObject.SetActive(false);

            _shareText.text = AppConfig.TextsConfig.Config.GameResultStrings.Share;

            _userHighHandText.text = isForfeit ? string.Empty : AppConfig.TextsConfig.Config.GameResultStrings.HighestHand;
            _enemyHighHandText.text = isForfeit ? string.Empty : AppConfig.TextsConfig.Config.GameResultStrings.HighestHand;

            // SetRank is skipped on forfeit; only the captions above are blanked.
            if (!isForfeit)
            {
                _userHighHand.SetRank(PopUpWindowModel.UserStats.HighestHand);
                _enemyHighHand.SetRank(PopUpWindowModel.EnemyStats.HighestHand);
            }

            // Starts the reveal chain: ShowResult → ShowScore → ShowRewards → ShowButtons →
            // OnButtonsShown.
            ShowResult();
        }

        /// <summary>
        /// Left empty, so changes made to the model after it is applied do not refresh the window.
        /// </summary>
        protected override void OnPopUpWindowModelChanged(GameResultWindowModel model)
        {
        }

        /// <summary>
        /// A perfect victory writes the PerfectWin flag and any other result writes GameWin.
        /// Switching on without publish permissions defers the write to
        /// OnLoggedInWithPublishPermissions.
        /// </summary>
        private void OnFBToggled(bool isOn)
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            if (isOn && !FacebookController.HasPermissions(PublishPermissions.all))
            {
                // With the listeners removed during the pending login, further toggle changes
                // cannot start another login or write settings until the response arrives.
                _fbToggle.onValueChanged.RemoveAllListeners();
                MonoSingleton<FacebookController>.Instance
                    .Login(new LoginParams(PublishPermissions.all))
                        .AddResponder(new Responder<FacebookLoginCommand>(OnLoggedInWithPublishPermissions));
            }
            else if (isOn)
            {
                if (PopUpWindowModel.GameOverMessage.IsPerfectVictory)
                {
                    AppModel.Instance.GameSettings.FacebookAutoPublishStories.PerfectWin = true;
                }
                else
                {
                    AppModel.Instance.GameSettings.FacebookAutoPublishStories.GameWin = true;
                }
                AppModel.Instance.Save();
            }
            else
            {
                if (PopUpWindowModel.GameOverMessage.IsPerfectVictory)
                {
                    AppModel.Instance.GameSettings.FacebookAutoPublishStories.PerfectWin = false;
                }
                else
                {
                    AppModel.Instance.GameSettings.FacebookAutoPublishStories.GameWin = false;
                }
               
                AppModel.Instance.Save();
            }
        }

        private void OnLoggedInWithPublishPermissions(FacebookLoginCommand obj)
        {
            if (!obj.FinishedWithSuccess)
            {
                // The toggle is switched back off before the listener is re-added, so this reset
                // does not re-enter OnFBToggled.
                _fbToggle.isOn = false;
                _fbToggle.onValueChanged.AddListener(OnFBToggled);
                return;
            }
            if (PopUpWindowModel.GameOverMessage.IsPerfectVictory)
            {
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.PerfectWin = true;
            }
            else
            {
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.GameWin = true;
            }
            AppModel.Instance.Save();

            _fbToggle.onValueChanged.AddListener(OnFBToggled);
        }

        private void ShowResult()
        {
            // A non-victory gives the loss caption, a victory with IsPerfectVictory gives the
            // perfect-win caption, and any other victory gives the plain win caption.
            string resultString = !PopUpWindowModel.GameOverMessage.IsVictory ?
                AppConfig.TextsConfig.Config.GameResultStrings.LossCaption :
                PopUpWindowModel.GameOverMessage.IsPerfectVictory ?
                AppConfig.TextsConfig.Config.GameResultStrings.PerfectWinCaption :
                AppConfig.TextsConfig.Config.GameResultStrings.WinCaption;

            _resultText.text = resultString;
            _resultGameObject.SetActive(true);
            // Punch with zero vibrato and zero elasticity; its completion starts ShowScore.
            _resultGameObject.transform.DOPunchScale(Vector3.one * kScalingFactor, kScalingDuration, 0, 0f)
                .Play().OnComplete(ShowScore);
        }

        private void ShowScore()
        {
            // This step and the later ones run from tween callbacks after a delay, so each one
            // checks for a model before reading it.
            if (PopUpWindowModel == null)
            {
                return;
            }

            // On a forfeit the score text is left blank, but the score object is still shown and
            // punched so the chain continues.
            _scoreText.text = PopUpWindowModel.GameOverMessage.IsForfeit || PopUpWindowModel.GameOverMessage.IsEnemyForfeit ? 
                              string.Empty : string.Format(kScoreFormat, 
                              PopUpWindowModel.GameOverMessage.UserScore, 
                              PopUpWindowModel.GameOverMessage.OpponentScore);

            _scoreGameObject.SetActive(true);
            _scoreGameObject.transform.DOPunchScale(Vector3.one * kButtonsScalingFactor, kScalingDuration, 0, 0f).From()
                .Play().OnComplete(ShowRewards);
        }

        private void ShowRewards()
        {
            if (PopUpWindowModel == null)
            {
                return;
            }
            
            // The profile slide-ins run alongside the reward count-up; they are not part of
            // _rewardsSequence.
            ShowUsers();
           
            _rewardsSequence = DOTween.Sequence();
 
            // The lambdas capture these locals. Each tween counts its local linearly from 0 to the
            // reward over 0.5 s, and OnUpdate writes the formatted value.
            int chipsReward = 0;
            int jokersReward = 0;
            int experienceReward = 0;

            var chipsTween = DOTween.To(() => chipsReward, x => chipsReward = x,
                PopUpWindowModel.GameOverMessage.ChipReward, kRewardTweenDuration).SetEase(Ease.Linear);
            var jokersTween = DOTween.To(() => jokersReward, x => jokersReward = x,
                PopUpWindowModel.GameOverMessage.JokerReward, kRewardTweenDuration).SetEase(Ease.Linear);
            var experienceTween = DOTween.To(() => experienceReward, x => experienceReward = x, 
                PopUpWindowModel.GameOverMessage.ExperiencePoints, kRewardTweenDuration).SetEase(Ease.Linear);

            if (PopUpWindowModel.GameOverMessage.ChipReward > 0)
            {
                chipsTween.OnUpdate(() => _rewardTextLine1.text = UIService.FormChipRewardText(chipsReward));
                _rewardsSequence.Append(chipsTween);
                if (PopUpWindowModel.GameOverMessage.JokerReward > 0)
                {
                    jokersTween.OnUpdate(() => _rewardTextLine2.text = UIService.FormJokerRewardText(jokersReward));
                    _rewardsSequence.Append(jokersTween);
                    if (PopUpWindowModel.GameOverMessage.ExperiencePoints > 0)
                    {
                        experienceTween.OnUpdate(() => _rewardTextLine3.text = UIService.FormExperienceRewardText(experienceReward));
                        _rewardsSequence.Append(experienceTween);
                    }
                }
                else if(PopUpWindowModel.GameOverMessage.ExperiencePoints > 0)
                {
                    experienceTween.OnUpdate(() => _rewardTextLine2.text = UIService.FormExperienceRewardText(experienceReward));
                    _rewardsSequence.Append(experienceTween);
                }
            }
            else if (PopUpWindowModel.GameOverMessage.JokerReward > 0)
            {
                jokersTween.OnUpdate(() => _rewardTextLine1.text = UIService.FormJokerRewardText(jokersReward));
                _rewardsSequence.Append(jokersTween);
                if (PopUpWindowModel.GameOverMessage.ExperiencePoints > 0)
                {
                    experienceTween.OnUpdate(() => _rewardTextLine2.text = UIService.FormExperienceRewardText(experienceReward));
                    _rewardsSequence.Append(experienceTween);
                }
            }
            else if (PopUpWindowModel.GameOverMessage.ExperiencePoints > 0)
            {
                experienceTween.OnUpdate(() => _rewardTextLine1.text = UIService.FormExperienceRewardText(experienceReward));
                _rewardsSequence.Append(experienceTween);
            }

            // The buttons appear only after the last appended count has finished.
            _rewardsSequence.Play().OnComplete(ShowButtons);
        }

        private void ShowUsers()
        {
            if (PopUpWindowModel == null)
            {
                return;
            }
            SetUpUser();
            SetUpOpponent();
            // With From() each profile starts 500 units off its resting X and moves back to it
            // over 0.2 s.
            _userProfileController.transform
               .DOLocalMoveX(_userProfileController.transform.localPosition.x - kOffScreenDeltaPositionX, kProfileMovingDuration)
                .From()
                .Play();
            _enemyProfileController.transform
                .DOLocalMoveX(_enemyProfileController.transform.localPosition.x + kOffScreenDeltaPositionX, kProfileMovingDuration)
                   .From()
                   .Play();
        }

        private void ShowButtons()
        {
            if (PopUpWindowModel == null)
            {
                return;
            }
            // The toggle appears only after a victory while logged in, so OnFBToggled only ever
            // writes win flags.
            _fbToggleGameObject.SetActive(PopUpWindowModel.GameOverMessage.IsVictory && PopUpWindowModel.GameSettings.IsLoggedIn);
            _buttonsGameObject.SetActive(true);
            _buttonsGameObject.transform.DOPunchScale(Vector3.one * kButtonsScalingFactor, kScalingDuration, 0, 0f)
                .Play()
                .OnComplete(OnButtonsShown);
        }

        /// <summary>
        /// Hook for subclasses, called when the buttons' punch completes, which is the end of the
        /// reveal chain.
        /// </summary>
        protected virtual void OnButtonsShown()
        {
        }

        private void SetUpUser()
        {
            _userProfileController.gameObject.SetActive(true);
            _userName.text = PopUpWindowModel.UserStats.Profile.UserName;
        }

        private void SetUpOpponent()
        {
            _enemyProfileController.gameObject.SetActive(true);
            _enemyName.text = PopUpWindowModel.EnemyStats.Profile.UserName;
        }

        private void OnInspectTableToggled()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // The flag is flipped first so that ToggleTableInspectionState applies the new state.
            IsInspectingTable = !IsInspectingTable;
            ToggleTableInspectionState();
        }

        private void ToggleTableInspectionState()
        {
            // While inspecting, the main panel is hidden and CreatorCanvas is enabled; the button
            // label switches between the two configured strings.
            _mainPanel.gameObject.SetActive(!IsInspectingTable);
            _inspectTableButtonText.text = IsInspectingTable ? 
                AppConfig.TextsConfig.Config.GameResultStrings.TableResultSwitchTableState : 
                AppConfig.TextsConfig.Config.GameResultStrings.TableResultSwitchResultState;
            CreatorCanvas.enabled = IsInspectingTable;
        }

        private void DeactivateParentCanvasAfterDelay()
        {
            _inspectTableButton.gameObject.SetActive(true);
            CreatorCanvas.enabled = false;
        }
    }
}
