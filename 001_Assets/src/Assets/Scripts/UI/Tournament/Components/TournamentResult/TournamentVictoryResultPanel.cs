/*
 * Shows the tournament victory panel. When the result model changes, it fills the reward and ring
 * texts, the ring image and the progress bar, and picks which gift box to show; a loss hides the
 * whole panel instead. After a ring upgrade, a timed command opens the closed box half a second
 * later. A toggle stores whether tournament wins are posted to Facebook automatically, and
 * switching it on without publish permission first runs a login that asks for it. Closing the
 * panel posts the story when the player is logged in and that setting is on.
 */
using System;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI.Commands;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace PokerKO.UI.Tournament.Components.TournamentResult
{
    public sealed class TournamentVictoryResultPanel : TournamentResultPanel
    {
        private const float kWaitTimeBeforeBoxOpen = .5f;

        [SerializeField]
        private Text _ringText;

        [SerializeField]
        private SpriteRenderer _ringRenderer;

        [SerializeField]
        private GameObject _closedBox;

        [SerializeField]
        private GameObject _openingBoxAnimation;

        [SerializeField]
        private GameObject _normalBox;

        [SerializeField]
        private GameObject _fbToggleGameObject;

        [SerializeField]
        private Toggle _fbToggle;

        [SerializeField]
        private Text _shareText;

        protected override void OnStart()
        {
            base.OnStart();

            _fbToggle.onValueChanged.AddListener(OnFBToggled);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _fbToggle.onValueChanged.RemoveAllListeners();
        }

        protected override void OnModelChanged(TournamentResultWindowModel model)
        {
            base.OnModelChanged(model);

            // A loss hides the panel and returns before any victory field is touched.
            if (!model.IsVictory)
            {
                gameObject.SetActive(false);
                return;
            }


            // Starts ticked only when the saved setting asks for tournament-win posts and publish
            // permission is already granted.
            _fbToggle.isOn = model.GameSettings.FacebookAutoPublishStories.TournamentWin &&
                             FacebookController.HasPermissions(PublishPermissions.PublishActions);
            _shareText.text = AppConfig.TextsConfig.Config.TournamentResultStrings.Share;

            _rewardText.text = UIService.FormRewardText(model.TournamentResultMessage.ChipReward, 0,
                                                model.TournamentResultMessage.ExperiencePoints, true);

            // Only an upgraded ring gets the uppercase announcement, which names the ring for its
            // type and level; otherwise the text is cleared.
            _ringText.text = model.RingWasUpgraded ? string.Format(AppConfig.TextsConfig.Config.TournamentResultStrings.RingsIsYours,
                                                     AppConfig.TextsConfig.Config.TournamentTextInfo[model.Ring.Type].RingNameByLevel[model.Ring.Level]).ToUpper() : string.Empty;

            _ringProgressBarGameObject.SetActive(!model.RingWasUpgraded);

            // Without an upgrade the image previews the next level, capped at the top level: with
            // RingLevelsQuantity 5, level 3 shows the level 4 image and level 5 stays at 5.
            int ringLevelForImage = model.RingWasUpgraded ? model.Ring.Level : Math.Min(AppConfig.TournamentConfig.RingLevelsQuantity, model.Ring.Level + 1);

            var imageName = string.Format(AppConfig.StringsConfig.kRingImageNameFormat, model.Ring.Type, ringLevelForImage);
            var ringImage = Resources.Load<Sprite>(imageName);

            _ring.Image.sprite = ringImage;
            // At max level the bar takes the requirement stored at index Level - 1 and the text is
            // cleared; otherwise the bar shows raw progress and the text shows progress against
            // the requirement at index Level.
            _ringProgressBar.value = model.IsMaxLevelRing ?
                                     AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level - 1] :
                                     model.Ring.Progress;
            _ringProgressText.text = model.IsMaxLevelRing ? string.Empty :
                                        string.Format(AppConfig.StringsConfig.kRingProgressFormat, model.Ring.Progress,
                                                       AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.Ring.Type].RingProgressRequirementByLevel[model.Ring.Level]);

            _ringRenderer.sprite = ringImage;

            // An upgrade shows the closed box, which opens after the delay; otherwise the normal
            // box shows. The opening animation always starts hidden.
            _normalBox.gameObject.SetActive(!model.RingWasUpgraded);
            _closedBox.gameObject.SetActive(model.RingWasUpgraded);
            _openingBoxAnimation.gameObject.SetActive(false);

            if (model.RingWasUpgraded)
                MonoCommand.ExecuteOn<TimeCommand>(gameObject, kWaitTimeBeforeBoxOpen).AsyncToken.AddResponder(
                    new Responder<StateCommand>(OnWaitBeforeBoxOpeningEnded));
            // The share toggle is shown only to logged-in players.
            _fbToggleGameObject.SetActive(model.GameSettings.IsLoggedIn);
        }
		
		public override void OnClosed()
		{
			base.OnClosed ();
			// Posting depends on login and the saved setting, not on what the toggle currently
			// shows.
			if(Model.GameSettings.IsLoggedIn && Model.GameSettings.FacebookAutoPublishStories.TournamentWin)
			{
				PostFbStory();
			}
		}

        /// <summary>
        /// Runs once the delay ends, replacing the closed box with the opening animation.
        /// </summary>
        private void OnWaitBeforeBoxOpeningEnded(StateCommand command)
        {
            _openingBoxAnimation.gameObject.SetActive(true);
            _closedBox.gameObject.SetActive(false);
        }

        private void PostFbStory()
        {
            string caption;
            string description;
            string link;

            // An upgraded ring gets the ring-unlocked caption and a link built from game type and
            // ring level. Otherwise the victory caption and a game-type-only link are used. Both
            // cases use the same description.
            if (Model.RingWasUpgraded)
            {
                caption = AppConfig.FacebookConfig.kTournamentRingUnlockedCaption;
                description = AppConfig.FacebookConfig.kTournamentVictoryDescription;
                link =
                    AppConfig.FacebookConfig.FormLink(string.Format(AppConfig.FacebookConfig.kTournamentRingUnlockedLinkFormat, Model.GameType,
                                                      Model.Ring.Level));
            }
            else
            {
                caption = AppConfig.FacebookConfig.kTournamentVictoryCaption;
                description = AppConfig.FacebookConfig.kTournamentVictoryDescription;
                link =
                    AppConfig.FacebookConfig.FormLink(string.Format(AppConfig.FacebookConfig.kTournamentVictoryLink,
                                                                     Model.GameType));
            }
			
			// Both analytics trackers record the share, keyed by this panel's type, before the
			// post is sent.
			AmazonAnalyticsController.Instance.FacebookShare (GetType ());
			FirebaseAnalyticsController.Instance.FacebookShare (GetType ());
			FacebookController.Instance.Post(new PostParams(AppConfig.StringsConfig.kFacebookURL, link, caption, description, AppConfig.FacebookConfig.kGameFeedName));
        }

        private void OnFBToggled(bool arg)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap);
            // Ticking without publish permission starts a login that asks for it, and the toggle's
            // listeners are detached while that runs. Ticking with permission, or unticking, saves
            // the setting at once.
            if (arg &&
                !FacebookController.HasPermissions(PublishPermissions.PublishActions))
            {
                _fbToggle.onValueChanged.RemoveAllListeners();
                // The same handler serves success and failure, so it checks the outcome itself.
                FacebookController.Instance.Login(new LoginParams(PublishPermissions.PublishActions)).
                    AddResponder(new Responder<FacebookLoginCommand>(OnLoggedInWithPublishPermissions, OnLoggedInWithPublishPermissions));
            }
            else if (arg)
            {
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.TournamentWin = true;
                AppModel.Instance.Save();
            }
            else
            {
                AppModel.Instance.GameSettings.FacebookAutoPublishStories.TournamentWin = false;
                AppModel.Instance.Save();
            }
        }

        private void OnLoggedInWithPublishPermissions(FacebookLoginCommand obj)
        {
            // The listener comes back before the failure reset below. Setting isOn to false then
            // runs OnFBToggled(false), which plays the tap sound and saves the setting as off.
            _fbToggle.onValueChanged.AddListener(OnFBToggled);
            if (!obj.FinishedWithSuccess)
            {
                _fbToggle.isOn = false;
                return;
            }

            AppModel.Instance.GameSettings.FacebookAutoPublishStories.TournamentWin = true;
            AppModel.Instance.Save();
        }
    }
}
