/*
 * Finishes successfully once a scheduled update 0.3 seconds after start fires. No request is made.
 */
namespace PokerKO.Net.Commands
{
	using SyroLio.Core;

	public sealed class SendGiftToFriendCommand : StateCommand
	{
		public SendGiftToFriendCommand()
		{
		}
		
		#region State handling
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			ScheduleUpdate(0.3f, false);
		}
		#endregion
		
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			FinishCommand(true);
		}
	}
}
