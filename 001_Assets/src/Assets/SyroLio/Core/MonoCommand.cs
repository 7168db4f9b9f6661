using UnityEngine;

namespace SyroLio.Core
{
    // A command living as a component: Execute runs it on a new GameObject of its own, ExecuteOn on a given one.
    public abstract class MonoCommand : MonoBehaviour
    {
        // True when the command runs on the GameObject that Execute made for it (removed with the command).
        private bool _ownsGameObject;

        public static T Execute<T>(params object[] args) where T : MonoCommand
        {
            var command = new GameObject(typeof(T).Name).AddComponent<T>();
            command._ownsGameObject = true;
            command.Run(args ?? new object[0]);
            return command;
        }

        public static T ExecuteOn<T>(GameObject target, params object[] args) where T : MonoCommand
        {
            var command = target.AddComponent<T>();
            command.Run(args ?? new object[0]);
            return command;
        }

        internal abstract void Run(object[] args);

        // Removes the finished command (and the GameObject made for it).
        protected void DestroyCommand()
        {
            if (_ownsGameObject)
            {
                Destroy(gameObject);
            }
            else
            {
                Destroy(this);
            }
        }
    }

    // What gameObject.ExecuteOn<T>(args) gives: the started command and its token.
    public sealed class CommandToken
    {
        public CommandToken(StateCommand command)
        {
            Command = command;
        }

        public StateCommand Command { get; private set; }

        public AsyncToken<StateCommand> AsyncToken
        {
            get { return Command.AsyncToken; }
        }
    }

    public static class MonoCommandExtensions
    {
        public static CommandToken ExecuteOn<T>(this GameObject target, params object[] args) where T : StateCommand
        {
            return new CommandToken(MonoCommand.ExecuteOn<T>(target, args));
        }

        // The same, giving the started command itself.
        public static T ExecuteCommand<T>(this GameObject target, params object[] args) where T : StateCommand
        {
            return MonoCommand.ExecuteOn<T>(target, args);
        }
    }
}
