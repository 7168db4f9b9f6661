/*
 * Controls the popup shown while a challenge to a single player is pending. When it opens, it
 * takes the challenged user from args[0], shows that user's name and either a Facebook picture or
 * a built-in avatar sprite, and starts an avatar timer for ChallengeSendingWaitTime. When the
 * timer command finishes, the texts switch to the decline state. After kWaitTimeBeforeDisappearing
 * seconds the window marks WasTimedOut and closes. Closing the window terminates whichever of the
 * two commands was started.
 */
using SyroLio.Core;
using SyroLio.UI.Atlas;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Commands;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components {
	public sealed class ChallengingPlayerWindowController : PopUpWindowController {
		const float kWaitTimeBeforeDisappearing = 1.5f;

		[SerializeField]
		Text _caption;

		[SerializeField]
		Text _name;

        [SerializeField]
		Text _challengeMessageText;

		[SerializeField]
		Text _descriptionText;

        [SerializeField]
		ExtendedImage _userPicture;

		[SerializeField]
		FacebookPictureComponent _userFBPicture;

		[SerializeField]
		AvatarTimerController _avatarTimer;

		BasicUser _profile;
        StateCommand _avatarTimerCommand;
		StateCommand _timerBeforeDisappearing;

        /// <summary>
        /// This is set to true only in OnTimeBeforeDisappearingExpired, so a close from elsewhere
        /// leaves it unchanged.
        /// </summary>
        public bool WasTimedOut { get; private set; }

		protected override void OnStart () {
			base.OnStart ();
			_caption.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerWindowCaption;
		}

		protected override void OnPopUpStart (object[] args) {
			base.OnPopUpStart (args);

			// The caller must pass a BasicUser as the first argument; the cast throws otherwise.
			_profile = (BasicUser)args [0];
			_name.text = _profile.UserName;
			_descriptionText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerWindowMessageDescription;
			_challengeMessageText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerWindowMessageFormat;

			// A URL avatar is treated as a Facebook picture and loaded by user ID. Any other
			// avatar type is formatted into a sprite name.
			bool isFacebookUser = _profile.Avatar.Type == AvatarType.Url;

			if (isFacebookUser) {
				_userFBPicture.LoadPicture (_profile.Id);
			} else {
				_userPicture.SetSprite (string.Format (AppConfig.StringsConfig.kAvatarNameFormat, _profile.Avatar.Type));
			}

			// Exactly one of the two picture components is enabled, matching the branch taken
			// above.
			_userFBPicture.enabled = isFacebookUser;
			_userPicture.Image.enabled = !isFacebookUser;
			_avatarTimerCommand = MonoCommand.ExecuteOn<AvatarTimerCommand> (gameObject, new AvatarTimerCommandParams (_avatarTimer, AppConfig.GameConfig.ChallengeSendingWaitTime));
            _avatarTimerCommand.AsyncToken.AddResponder (new SyroLio.Core.Responder<SyroLio.Core.StateCommand> (OnChallengeTimerCommandFinished));
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed () {
			base.OnClosed ();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
            if (null != _avatarTimerCommand) {
				_avatarTimerCommand.Terminate (false);
			}

			if (null != _timerBeforeDisappearing) {
				_timerBeforeDisappearing.Terminate (false);
			}
		}

		void OnChallengeTimerCommandFinished (StateCommand command) {
			_challengeMessageText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerDeclineWindowMessageFormat;
			_descriptionText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerDeclineWindowMessageDescription;
			_caption.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingSinglePlayerDeclineWindowCaption;
			// The delayed step sets WasTimedOut before closing, unlike a plain Close.
			_timerBeforeDisappearing = ExecuteAfterDelay (kWaitTimeBeforeDisappearing, OnTimeBeforeDisappearingExpired);
        }

		void OnTimeBeforeDisappearingExpired () {
			WasTimedOut = true;
			Close ();
		}
	}
}
