/*
 * Shows the level-up popup. OnStart wires the close button and fills the fixed captions. Applying
 * a non-null model plays the level-up sound, wires the share button and activates the animation.
 * Model changes fill the level, the bonus values and the Facebook toggle. A share click closes the
 * popup and then sends a Facebook story. SendFacebookStory and PlayLevelUpSound are virtual so a
 * subclass can change them. The sound token is released both on close and on resource release.
 */
using System;
using PokerKO.Components.AmazonAnalytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.UI.Components;
using PokerKO.UI.Game;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;

namespace PokerKO.UI.Lobby.Components
{
	public class LevelUpWindowController : PopUpWindowControllerWithModel<LevelUpWindowModel>
	{
		[SerializeField]
		private Text _congratulationsText;

		[SerializeField]
		private Text _level;

		[SerializeField]
		private Text _hourlyBonusCaption;

		[SerializeField]
		private Text _maxDailyBonusCaption;

		[SerializeField]
		private Text _maximumStakeIncreaseCaption;

		[SerializeField]
		private Text _hourlyBonus;

		[SerializeField]
		private Text _maxDailyBonus;

		[SerializeField]
		private Text _maximumStakeIncrease;

		[SerializeField]
		private ExtendedButton _shareButton;

		[SerializeField]
		private GameObject _fbToggleGameObject;

		[SerializeField]
		private ExtendedButton _closeButton;

		[SerializeField]
		private GameObject _animationBody;

		[SerializeField]
		private Text _shareText;

		/// <summary>
		/// Token of the level-up sound; it stays null until a non-null model is applied.
		/// </summary>
		private SFXToken _soundToken;

		/// <summary>
		/// Prefix format shared by the three value texts: if the formatter yields 12,000, the text
		/// reads "$ 12,000".
		/// </summary>
		private const string kHourlyDailyBonusFormat = "$ {0}";

		public LevelUpWindowController()
		{
		}

		protected override void OnStart()
		{
			base.OnStart();
			this._closeButton.PointerClick.AddListener(this.Close);
			this._congratulationsText.text = AppConfig.TextsConfig.Config.LevelUpStrings.Congratulations;
			this._hourlyBonusCaption.text = AppConfig.TextsConfig.Config.LevelUpStrings.HourlyBonus;
			this._maxDailyBonusCaption.text = AppConfig.TextsConfig.Config.LevelUpStrings.MaxDailyBonus;
			this._maximumStakeIncreaseCaption.text = AppConfig.TextsConfig.Config.LevelUpStrings.MaximumStake;
			this._shareText.text = AppConfig.TextsConfig.Config.LevelUpStrings.Share;
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			this._closeButton.PointerClick.RemoveAllListeners();
			this._shareButton.PointerClick.RemoveAllListeners();
			// Releases the sound only if one was started.
			if (this._soundToken != null)
			{
				this._soundToken.Release();
			}
		}

		protected override void OnPopUpStart(object[] args)
		{
			base.OnPopUpStart(args);
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
		}

		protected override void OnClosed()
		{
			base.OnClosed();
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
			if (this._soundToken != null)
			{
				this._soundToken.Release();
			}
		}

		protected override void OnPopUpWindowModelApplied(LevelUpWindowModel model)
		{
			base.OnPopUpWindowModelApplied(model);
			// A null model skips the sound, the share wiring and the animation.
			if (model == null)
			{
				return;
			}
			this._soundToken = this.PlayLevelUpSound();
			// The share listener is added here instead of in OnStart, so sharing is possible only
			// once a model is applied.
			this._shareButton.PointerClick.AddListener(this.OnFBShareClicked);
			this._animationBody.SetActive(true);
		}

		protected override void OnPopUpWindowModelChanged(LevelUpWindowModel model)
		{
			// The share toggle is shown only when the settings report a logged-in user.
			this._fbToggleGameObject.SetActive(model.GameSettings.IsLoggedIn);
			this._level.text = string.Format(AppConfig.TextsConfig.Config.LevelUpStrings.Caption, model.Level);
			this._hourlyBonus.text = string.Format(kHourlyDailyBonusFormat, UIService.FormatNumberWithThousandSeperator(model.HourlyBonusIncrease));
			this._maxDailyBonus.text = string.Format(kHourlyDailyBonusFormat, UIService.FormatNumberWithThousandSeperator(model.MaxDailyBonusIncrease));
			this._maximumStakeIncrease.text = string.Format(kHourlyDailyBonusFormat, UIService.FormatNumberWithThousandSeperator(model.NewMaximumStake));
		}

		protected virtual void SendFacebookStory()
		{
			// GetType reports the runtime type to analytics, so a subclass is logged under its own
			// type unless it overrides this method.
			MonoSingleton<AmazonAnalyticsController>.Instance.FacebookShare(this.GetType());
			MonoSingleton<FirebaseAnalyticsController>.Instance.FacebookShare(this.GetType());
			FacebookController facebookController = MonoSingleton<FacebookController>.Instance;
			Uri contentUri = UIService.CreateUri(AppConfig.StringsConfig.kFacebookURL);
			Uri pictureUri = UIService.CreateUri(AppConfig.FacebookConfig.FormLink(AppConfig.FacebookConfig.kNormalLevelUpLink));
			facebookController.Share(new ShareParams(AppConfig.FacebookConfig.kLevelUpCaption, AppConfig.FacebookConfig.kNormalLevelUpDescription, contentUri, pictureUri));
		}

		protected virtual SFXToken PlayLevelUpSound()
		{
			return MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.LevelUp, false);
		}

		private void OnFBShareClicked()
		{
			// Clearing the listeners first keeps a second click from sending a second story.
			this._shareButton.PointerClick.RemoveAllListeners();
			this.Close();
			this.SendFacebookStory();
		}
	}
}
