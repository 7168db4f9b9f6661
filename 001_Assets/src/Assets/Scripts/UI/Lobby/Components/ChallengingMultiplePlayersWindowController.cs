/*
 * Controls the popup shown while a challenge to several players is pending. On opening it sets the
 * message texts and starts an avatar timer for ChallengeSendingWaitTime. When the timer command
 * finishes, the window switches to the decline caption and texts and closes itself after
 * kWaitTimeBeforeDisappearing seconds. Closing the window terminates whichever of the two commands
 * was started.
 */
using SyroLio.Core;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components {
	public sealed class ChallengingMultiplePlayersWindowController : PopUpWindowController {
		/// <summary>
		/// Seconds the decline texts stay visible before the window closes.
		/// </summary>
		const float kWaitTimeBeforeDisappearing = 1.5f;

		[SerializeField]
		Text _caption;

		[SerializeField]
		Text _challengeMessageText;

		[SerializeField]
		Text _descriptionText;

		[SerializeField]
		AvatarTimerController _avatarTimer;

		StateCommand _avatarTimerCommand;
		StateCommand _timerBeforeDisappearing;

        protected override void OnStart () {
			base.OnStart ();
			// The caption is set here and in the timer callback, but OnPopUpStart does not set it.
			_caption.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersWindowCaption;
		}

		protected override void OnPopUpStart (object[] args) {
			base.OnPopUpStart (args);
			_challengeMessageText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersWindowMessageFormat;
			_descriptionText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersWindowMessageDescription;
			// The timer command runs on this window's GameObject, and its completion drives the
			// switch to the decline state.
			_avatarTimerCommand = MonoCommand.ExecuteOn<AvatarTimerCommand> (gameObject, new AvatarTimerCommandParams (_avatarTimer, AppConfig.GameConfig.ChallengeSendingWaitTime));
			_avatarTimerCommand.AsyncToken.AddResponder (new SyroLio.Core.Responder<SyroLio.Core.StateCommand> (OnChallengeTimerCommandFinished));
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
        }

        protected override void OnClosed () {
			base.OnClosed ();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed, false);
            // Each command is terminated only if it was started; _timerBeforeDisappearing exists
            // only after the timer callback has run.
            if (null != _avatarTimerCommand) {
				_avatarTimerCommand.Terminate (false);
			}

			if (null != _timerBeforeDisappearing) {
				_timerBeforeDisappearing.Terminate (false);
			}
		}

		void OnChallengeTimerCommandFinished (StateCommand command) {
			_challengeMessageText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersDeclineWindowMessageFormat;
			_descriptionText.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersDeclineWindowMessageDescription;
			_caption.text = AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultiplePlayersDeclineWindowCaption;
			// Close is scheduled rather than called directly, so the decline texts stay visible
			// for the delay.
			_timerBeforeDisappearing = ExecuteAfterDelay (kWaitTimeBeforeDisappearing, Close);
        }
	}
}
