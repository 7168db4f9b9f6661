/*
 * Asks the server to collect the hourly bonus. When the command succeeds, the granted chips are
 * available through ChipsAmount.
 */
using SyroLio.Core;
using PokerKO.Net.Messages.CollectHourlyBonus;

namespace PokerKO.Net.Commands
{
	public sealed class CollectHourlyBonusCommand : StateCommand
	{
		public CollectHourlyBonusCommand() : base()
		{ }

        public int ChipsAmount { get; private set; }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
			MonoSingleton<PokerApp>.Instance.Execute(OperationCode.CollectHourlyBonus)
                .AddResponder(new Responder<PokerRemoteCommand>(OnRequestProcessed, OnRequestFault));
		}

		private void OnRequestProcessed(PokerRemoteCommand command)
		{
			// A reply that arrives after the command has stopped running is treated as a failure.
			if (!command.FinishedWithSuccess || !IsRunning)
			{
				FinishCommand(false);
				return;
			}
			
			var collectHourlyBonusResponseMessage = command.ResponseMessage as CollectHourlyBonusResponseMessage;

			// A grant of zero chips counts as a failure and leaves ChipsAmount at its default of
			// 0.
			if (collectHourlyBonusResponseMessage.ChipsAmount == 0)
			{
				FinishCommand(false);
				return;
			}

		    ChipsAmount = collectHourlyBonusResponseMessage.ChipsAmount;

			FinishCommand(true);
		}

		private void OnRequestFault(PokerRemoteCommand obj)
		{
			FinishCommand(false);
		}
	}
}
