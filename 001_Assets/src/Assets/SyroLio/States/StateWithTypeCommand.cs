using SyroLio.Core;

namespace SyroLio.States
{
    // A state or command working on a controller of type T, given as its first argument.
    public class StateWithTypeCommand<T> : StateCommand where T : class
    {
        public T Controller { get; private set; }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            Controller = args.Length > 0 ? args[0] as T : null;
        }

        protected override void OnReleaseResources()
        {
            OnReleaseResourcesWithModel();
            base.OnReleaseResources();
        }

        // Release what was done on the controller (still set here).
        protected virtual void OnReleaseResourcesWithModel()
        {
        }
    }
}

namespace SyroLio.Core
{
    // The game names the same state from SyroLio.Core as well.
    public class StateWithTypeCommand<T> : SyroLio.States.StateWithTypeCommand<T> where T : class
    {
    }
}
