using System;
using SyroLio.Core;

namespace SyroLio.UI.Commands
{
    // Finishes (with success) after the number of seconds given as its argument.
    public sealed class TimeCommand : StateCommand
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            ScheduleUpdate(args.Length > 0 ? Convert.ToSingle(args[0]) : 0f);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            FinishCommand(true);
        }
    }
}
