/*
 * Finishes with success after a single update scheduled 0.3 after start; this code sends nothing
 * to a server.
 */
using SyroLio.Core;

namespace PokerKO.Net.Commands
{
	public sealed class AskFriendForGiftCommand : StateCommand
	{
		public AskFriendForGiftCommand() : base()
		{

		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			ScheduleUpdate(0.3f, false);
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			FinishCommand(true);
		}
	}
}
