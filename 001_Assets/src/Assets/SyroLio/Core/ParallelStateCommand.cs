/*
 * Collects the StateCommand arguments and counts down as each one's token ends, finishing once the
 * count reaches zero. Releasing resources stops any still running, without calling their
 * responders.
 */
using System.Collections.Generic;

namespace SyroLio.Core
{
    // Waits for the commands given as arguments; finishes when all have finished (with success if all succeeded).
    public sealed class ParallelStateCommand : StateCommand
    {
        private readonly List<StateCommand> _commands = new List<StateCommand>();
        private int _pending;
        private bool _allSucceeded = true;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Arguments that are not StateCommands are ignored.
            foreach (var arg in args)
            {
                var command = arg as StateCommand;
                if (command != null)
                {
                    _commands.Add(command);
                }
            }

            _pending = _commands.Count;
            if (_pending == 0)
            {
                // With no commands, it succeeds at once.
                FinishCommand(true);
                return;
            }

            foreach (var command in _commands)
            {
                // A command already finished calls back inside AddResponder, so if all are done,
                // this finishes within OnStart. The same handler takes results and faults.
                command.AsyncToken.AddResponder(new Responder<StateCommand>(OnCommandFinished, OnCommandFinished));
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            foreach (var command in _commands)
            {
                if (command != null && command.IsRunning)
                {
                    command.Terminate();
                }
            }
        }

        private void OnCommandFinished(StateCommand command)
        {
            // One failed command makes the whole result a failure.
            _allSucceeded &= command.FinishedWithSuccess;
            if (--_pending == 0)
            {
                FinishCommand(_allSucceeded);
            }
        }
    }
}
