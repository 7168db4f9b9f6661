/*
 * Singleton that tracks the current tournament session for the UI. It relays the app's tournament
 * events, stores the latest update and result messages, and keeps GameType in step with whichever
 * message last carried a tournament. JoinTournament clears the stored messages, sends the join
 * request and opens a joining popup. A successful join refreshes the player profile, records
 * zero-balance analytics and pending level-ups, then loads the tournament scene. A failed join
 * only closes the popup. App event subscriptions are added in OnStart and removed in
 * OnReleaseResources, so the two must stay paired.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.JoinTournament;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.UI.Components;
using PokerKO.UI.Tournament.Components;
using System;
using UnityEngine;

namespace PokerKO.UI.Tournament.Components
{
	public sealed class TournamentController : MonoSingleton<TournamentController>
    {
		/// <summary>
		/// Raised only after the stored message has been replaced, so handlers that read
		/// TournamentUpdateMessage see the new value.
		/// </summary>
		public event Action<TournamentUpdateMessage> TournamentUpdated;
		public event Action<TournamentResultMessage> TournamentMatchFinished;

		private TournamentResultMessage _tournamentResultMessage;
		/// <summary>
		/// Setting null, or a message with no tournament, leaves GameType unchanged.
		/// </summary>
		public TournamentResultMessage TournamentResultMessage
		{
			get { return _tournamentResultMessage; }
			set
			{
				_tournamentResultMessage = value;
				if (null != value && null != value.Tournament)
				{
					GameType = value.Tournament.Type;
				}
			}
		}

        private TournamentUpdateMessage _tournamentUpdateMessage;
        public TournamentUpdateMessage TournamentUpdateMessage
        {
            get { return _tournamentUpdateMessage; }
            set
            {
                _tournamentUpdateMessage = value;
                if (null != value && null != value.Tournament)
                {
                    GameType = value.Tournament.Type;
                }
            }
        }

        public PokerKO.Domain.GameType GameType { get; set; }
        /// <summary>
        /// Set to true by the match-ready event; nothing in this class sets it back to false.
        /// </summary>
        public bool IsReadyForGame { get; set; }
        /// <summary>
        /// Kept so that a failed join can close the joining popup.
        /// </summary>
        private InformationWindowController _informationWindow;

        protected override void OnStart()
        {
			base.OnStart();

			PokerApp.Instance.TournamentMatchFinished += OnTournamentMatchFinished;
			PokerApp.Instance.TournamentUpdated += OnTournamentUpdated;
			PokerApp.Instance.TournamentMatchReady += OnTournamentMatchReady;
		}

		protected override void OnReleaseResources()
        {
			base.OnReleaseResources();

			PokerApp.Instance.TournamentMatchFinished -= OnTournamentMatchFinished;
			PokerApp.Instance.TournamentUpdated -= OnTournamentUpdated;
			PokerApp.Instance.TournamentMatchReady -= OnTournamentMatchReady;
		}

		public void JoinTournament(PokerKO.Domain.GameType tournamentType)
        {
            // The null assignments do not touch GameType, so the requested type is assigned
            // explicitly afterwards.
            TournamentResultMessage = null;
            TournamentUpdateMessage = null;
            GameType = tournamentType;
            PokerApp.Instance.JoinToTournament(tournamentType).AddResponder(new Responder<PokerRemoteCommand>(OnInitiateTournamentSuccess, OnInitiateTournamentFault));

            _informationWindow = PopUpController.Instance.CreatePopUp<InformationWindowController>(new InformationWindowControllerParams(AppConfig.TextsConfig.Config.TournamentInfoStrings.JoiningTournamentCaption, AppConfig.TextsConfig.Config.TournamentInfoStrings.JoiningTournamentText, false));
        }

        public void QuitTournament()
        {
            PokerApp.Instance.Execute(OperationCode.Quit);
        }

        private void OnTournamentMatchReady()
		{
			Debug.Log(string.Format("OnTournamentMatchReady"));
            IsReadyForGame = true;
        }

        private void OnInitiateTournamentSuccess(PokerRemoteCommand obj)
        {
            JoinTournamentResponseMessage responseMessage = obj.ResponseMessage as JoinTournamentResponseMessage;
            // Read before the profile update so that the levels gained by the update can be
            // counted.
            int levelBeforeFight = AppModel.Instance.PlayerProfile.Stats.Level;

            AppModel.Instance.PlayerProfile.UpdateProfile(responseMessage.Person);
            AppModel.Instance.PlayerProfile.UpdateTournamentStats(responseMessage.Profile);
            AppModel.Instance.PlayerProfile.SetChanged();

            // Zero-balance analytics fire only when the refreshed chip count is exactly 0.
            if (0 == AppModel.Instance.PlayerProfile.Stats.Chips) {
                AmazonAnalyticsController.Instance.ZeroBalance();
                FirebaseAnalyticsController.Instance.ZeroBalance();
            }

            // For example, level 4 before and level 6 after enqueues 5 and 6. An unchanged or
            // lower level enqueues nothing.
            for (int i = levelBeforeFight + 1; i <= AppModel.Instance.PlayerProfile.Stats.Level; i++) {
                AppModel.Instance.PendingLevelUps.Enqueue(i);
            }

            UIManager.Load(typeof(TournamentSceneController));
        }

        /// <summary>
        /// Only closes the popup. The stored messages cleared by JoinTournament stay cleared.
        /// </summary>
        private void OnInitiateTournamentFault(PokerRemoteCommand obj) {
            if (null != _informationWindow) {
                _informationWindow.Close();
            }
        }

        private void OnTournamentUpdated(TournamentUpdateMessage tournamentUpdateMessage)
        {
            // Logs the whole message as indented JSON before it is stored.
            Debug.Log(string.Format("TournamentUpdate received: {0}", JSonSerializer.Serialize(tournamentUpdateMessage, true)));
            TournamentUpdateMessage = tournamentUpdateMessage;
            ActionUtils.SafeInvoke(TournamentUpdated, tournamentUpdateMessage);
        }

        private void OnTournamentMatchFinished(TournamentResultMessage tournamentResultMessage)
        {
			// Stored before handlers are invoked, so GameType and TournamentResultMessage are
			// already current when they run.
			TournamentResultMessage = tournamentResultMessage;
			ActionUtils.SafeInvoke(TournamentMatchFinished, tournamentResultMessage);
		}
	}
}
