/*
 * Abstract base for restore-purchases commands with the same timeout guard as
 * InAppPurchaseCommand, but with no Result object.
 */
using SyroLio.Core;
using SyroLio.UI.Commands;

namespace SyroLio.InApp
{
    public abstract class InAppRestorePurchasesCommand : StateWithTypeCommand<IInAppController>
    {
        private const float kPurchaseTimeOut = 20f;


        protected abstract void OnPurchaseTimedOut();


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoCommand.Execute<TimeCommand>(kPurchaseTimeOut).AsyncToken.AddResponder(new Responder<StateCommand>(OnTimedOut, OnTimedOut));
        }

        private void OnTimedOut(MonoCommand command)
        {
            // The IsRunning check keeps the hook from firing after the command has already ended.
            if (IsRunning)
            {
                OnPurchaseTimedOut();
            }
        }        
    }
}
