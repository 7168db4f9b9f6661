using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.Core
{
    // The owner of a StateMachine: the states and commands run as components on its GameObject.
    public interface IStateMachineContainer
    {
        GameObject GameObject { get; }

        // Called when the current state finishes by itself.
        void Next(StateCommand previousState);
    }

    // One current state at a time: ApplyState releases the current state and starts the next one.
    // Execute runs a command beside the state, on the same GameObject.
    public class StateMachine
    {
        private readonly IStateMachineContainer _container;
        private readonly List<StateCommand> _commands = new List<StateCommand>();

        public StateMachine(IStateMachineContainer container)
        {
            _container = container;
        }

        public StateCommand CurrentState { get; private set; }

        public T ApplyState<T>(params object[] args) where T : StateCommand
        {
            return (T)ApplyState(typeof(T), args);
        }

        public StateCommand ApplyState(Type stateType, params object[] args)
        {
            var previous = CurrentState;
            CurrentState = null;
            if (previous != null)
            {
                previous.Terminate();
            }

            var state = (StateCommand)_container.GameObject.AddComponent(stateType);
            CurrentState = state;
            state.AsyncToken.AddResponder(new Responder<StateCommand>(OnStateFinished, OnStateFinished));
            state.Run(args ?? new object[0]);
            return state;
        }

        public T Execute<T>(params object[] args) where T : StateCommand
        {
            _commands.RemoveAll(c => c == null || !c.IsRunning);
            var command = MonoCommand.ExecuteOn<T>(_container.GameObject, args);
            if (command.IsRunning)
            {
                _commands.Add(command);
            }
            return command;
        }

        // Stops the commands started with Execute that still run.
        public void TerminateCommands()
        {
            var commands = _commands.ToArray();
            _commands.Clear();
            foreach (var command in commands)
            {
                if (command != null && command.IsRunning)
                {
                    command.Terminate();
                }
            }
        }

        private void OnStateFinished(StateCommand state)
        {
            if (CurrentState != state)
            {
                return;
            }

            CurrentState = null;
            _container.Next(state);
        }
    }
}
