using SyroLio.Core;

namespace PokerKO.Net.Commands
{
	// Connects PokerApp to the server (or joins the connect already under way); fails when the server does not answer.
	public sealed class PokerConnectCommand : global::PokerState
	{
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			if (App.IsConnected)
			{
				FinishCommand(true);
				return;
			}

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
			App.ConnectFinished -= OnConnectFinished;
		}
	}
}
