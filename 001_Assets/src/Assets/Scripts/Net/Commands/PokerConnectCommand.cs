using SyroLio.Core;

namespace PokerKO.Net.Commands
{
	// Connects PokerApp to the server (or joins the connect already under way); fails when the server does not answer.
	public sealed class PokerConnectCommand : global::PokerState
	{
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			// Already connected to the server the model names, so it succeeds at once.
			if (App.IsConnected && App.Peer.ServerAddress == AppModel.Instance.ServerUrl)
			{
				FinishCommand(true);
				return;
			}
			if (App.IsConnected)
			{
				// the model names another server now: leave this one, the caller's next connect reaches that one
				App.Peer.Disconnect();
				FinishCommand(false);
				return;
			}

			// Subscribed before StartConnect, so a connect that is already under way also finishes
			// this command.
			App.ConnectFinished += OnConnectFinished;
			if (!App.StartConnect())
			{
				FinishCommand(false);
			}
		}

		private void OnConnectFinished(bool success)
		{
			FinishCommand(success);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			// Unsubscribes so a later connect result cannot reach a released command.
			App.ConnectFinished -= OnConnectFinished;
		}
	}
}
