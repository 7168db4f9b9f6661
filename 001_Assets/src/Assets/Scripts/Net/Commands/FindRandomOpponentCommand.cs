/*
 * Joins matchmaking with a buy-in and waits for the server's game-created event. That event
 * produces the MatchSettings and refreshes the player profile, while a join fault or a termination
 * event ends the command with failure.
 */
using SyroLio.Core;
using PokerKO.Configs;
using PokerKO.Domain;
using PokerKO.UI.Game;
using PokerKO.Net.Messages;
using UnityEngine;

namespace PokerKO.Net.Commands
{
	public sealed class FindRandomOpponentCommand : PokerState
	{
        private int _buyIn;

		public FindRandomOpponentCommand() : base()
		{ 
		}

		public MatchSettings Result { get; private set; }
		
		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

            // args[0] must be a boxed int holding the buy-in, otherwise the cast throws.
            _buyIn = (int)args[0];

            App.Join(_buyIn)
                .AddResponder(new Responder<PokerRemoteCommand>(OnJoinSuccess, OnJoinFault));

			App.GameCreated += OnGameCreated;
			App.Terminated += OnGameTermintated;
		}

		private void OnGameTermintated()
		{
			FinishCommand(false);
		}

		private void OnGameCreated(GameCreatedMessage message)
		{
			Result = GameFactory.CreateMatchSettings(message);

			AppModel.Instance.PlayerProfile.UpdateProfile(message.Player);
			AppModel.Instance.SetChanged();
			FinishCommand(true);
		}

		/// <summary>
		/// A successful join only logs the server's message; the command completes only when
		/// OnGameCreated runs.
		/// </summary>
		private void OnJoinSuccess(PokerRemoteCommand command)
		{
			Debug.Log(((ResponseMessage)command.ResponseMessage).Message);
		}

		private void OnJoinFault(PokerRemoteCommand command)
		{
			FinishCommand(false);
		}

		/// <summary>
		/// Unsubscribing here stops the App events from reaching a command that has finished.
		/// </summary>
		protected override void OnReleaseResources()
		{
			App.GameCreated -= OnGameCreated;
			App.Terminated -= OnGameTermintated;

			base.OnReleaseResources();
		}
	}
}
