/*
 * Shows the result window after a tournament match and then moves the player on to the tournament
 * tree. Once the buttons appear, a slider counts down. When it ends, the result button is tapped
 * or the Android back key is pressed, all of these lead to one handler. That handler hides the
 * button and either loads the tournament scene straight away or asks the server for the tournament
 * result while a loading slider loops. The server reply stores the result on TournamentController
 * and goes back through the same path.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby;
using PokerKO.UI.Tournament;
using PokerKO.UI.Tournament.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Game.Components
{
	public sealed class TournamentGameResultWindowController : GameResultWindowController
	{
		[SerializeField]
		private TextedButton _resultButton;

		[SerializeField]
		private Slider _progressSlider;

		[SerializeField]
		private Text _loadingInProgressText;

		/// <summary>
		/// Set once the move to the tournament tree has begun. It stops the back key from starting
		/// it again and lets the server reply re-enter the path.
		/// </summary>
		private bool _resultTriggered;

		private SFXToken _gameFinishedSound;

		protected override void OnStart()
		{
			base.OnStart();
			_loadingInProgressText.text = AppConfig.TextsConfig.Config.GameResultStrings.TournamentTreeLoadingInProgress;
			_resultButton.Text.text = AppConfig.TextsConfig.Config.GameResultStrings.GameResultButton;
			_resultButton.Button.PointerClick.AddListener(OnResultsButtonClicked);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			_resultButton.Button.PointerClick.RemoveAllListeners();
		}

		protected override void OnPopUpWindowModelApplied(GameResultWindowModel model)
		{
			base.OnPopUpWindowModelApplied(model);
			if (model != null)
			{
				if (model.GameOverMessage.IsVictory)
				{
					_gameFinishedSound = MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.TournamentNextRound, false);
				}
				else
				{
					_gameFinishedSound = MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.TournamentLost, false);
				}
			}
		}

		protected override void OnClosed()
		{
			base.OnClosed();
			// Kills whichever countdown tween is running, so no OnComplete callback fires after
			// the window has closed.
			_progressSlider.DOKill(false);
		}

		protected override void OnButtonsShown()
		{
			base.OnButtonsShown();
			AutoResultCountDown();
			_fbToggleGameObject.SetActive(false);
		}

		protected override void OnAndroidBackButtonDown()
		{
			if (!_resultTriggered)
			{
				OnResultsButtonClicked();
			}
		}

		private void OnResultsButtonClicked()
		{
			MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
			// Removing the listeners keeps a second tap from sending another request or loading
			// the scene a second time.
			_resultButton.Button.PointerClick.RemoveAllListeners();
			_resultButton.gameObject.SetActive(false);
			OnReadyForTournamentTree();
		}

		private void OnReadyForTournamentTree()
		{
			// Kills the auto countdown so its OnComplete cannot enter this path a second time.
			_progressSlider.DOKill(false);
			_resultTriggered = true;
			_loadingInProgressText.gameObject.SetActive(true);
			if (MonoSingleton<TournamentController>.Instance.TournamentResultMessage == null)
			{
				// The same callback is passed for success and for failure; it tells them apart by
				// FinishedWithSuccess.
				MonoSingleton<PokerApp>.Instance.Execute(OperationCode.GetTournamentResult).AddResponder(new Responder<PokerRemoteCommand>(OnGetTournamentResultCommandFinished, OnGetTournamentResultCommandFinished));
				LoadingCountDown();
			}
			else
			{
				UIManager.Load(typeof(TournamentSceneController));
			}
		}

		private void OnGetTournamentResultCommandFinished(PokerRemoteCommand obj)
		{
			if (!obj.FinishedWithSuccess)
			{
				// A failure that carries a response quits the tournament and returns to the lobby.
				// A failure with no response only reconnects, and the loading loop keeps running.
				if (obj.Response != null)
				{
					Debug.Log($"OnGetTournamentResultCommandFinished in TournamentGameResultWindowController called OperationCode.Quit, command ={JSonSerializer.Serialize(obj, true)}");
					MonoSingleton<TournamentController>.Instance.QuitTournament();
					UIManager.Load(typeof(LobbySceneController));
				}
				else
				{
					MonoSingleton<PokerApp>.Instance.Connect();
				}
				return;
			}
			MonoSingleton<TournamentController>.Instance.TournamentResultMessage = (obj.ResponseMessage as TournamentResultMessage);
			if (_resultTriggered)
			{
				// When the stored message is non-null, this re-entry takes the branch that loads
				// the tournament scene.
				OnReadyForTournamentTree();
			}
		}

		private void AutoResultCountDown()
		{
			int waitTimeForMatchResult = AppConfig.TournamentConfig.WaitTimeForMatchResult;
			_progressSlider.minValue = 0f;
			_progressSlider.maxValue = waitTimeForMatchResult;
			_progressSlider.value = 0f;
			// Example: a WaitTimeForMatchResult of 10 sets the slider range to 0–10 and fills it
			// linearly over 10 seconds, then acts as a tap on the result button.
			_progressSlider.DOValue(waitTimeForMatchResult, waitTimeForMatchResult, false).Play().SetEase(Ease.Linear).OnComplete(OnResultsButtonClicked);
		}

		private void LoadingCountDown()
		{
			int timeForSearchingParticipants = AppConfig.TournamentConfig.TimeForSearchingParticipants;
			_progressSlider.minValue = 0f;
			_progressSlider.maxValue = timeForSearchingParticipants;
			_progressSlider.value = 0f;
			// Restarts itself on completion, so the bar fills, resets to 0 and fills again until
			// OnClosed or OnReadyForTournamentTree kills the tween.
			_progressSlider.DOValue(timeForSearchingParticipants, timeForSearchingParticipants, false).Play().SetEase(Ease.Linear).OnComplete(LoadingCountDown);
		}
	}
}
