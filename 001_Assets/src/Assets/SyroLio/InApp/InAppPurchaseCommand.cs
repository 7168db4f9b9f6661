/*
 * Abstract base for purchase commands that starts a TimeCommand beside itself and calls the
 * subclass hook OnPurchaseTimedOut if that timer responds while the purchase is still running.
 */
using SyroLio.Core;
using SyroLio.UI.Commands;

namespace SyroLio.InApp
{
    public abstract class InAppPurchaseCommand : StateWithTypeCommand<IInAppController>
    {
        private const float kPurchaseTimeOut = 20f;

        /// <summary>
        /// The reference is fixed, but its public fields stay writable by anyone holding the
        /// command.
        /// </summary>
        public readonly InAppPurchaseCommandResult Result = new InAppPurchaseCommandResult();

        protected abstract void OnPurchaseTimedOut();        

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Both responder slots point at OnTimedOut, so the check runs however the TimeCommand
            // ends.
            MonoCommand.Execute<TimeCommand>(kPurchaseTimeOut).AsyncToken.AddResponder(new Responder<StateCommand>(OnTimedOut, OnTimedOut));
        }

        private void OnTimedOut(MonoCommand command)
        {
            if (IsRunning)
            {
                OnPurchaseTimedOut();
            }
        }        
    }

    public sealed class InAppPurchaseCommandResult
    {
        public InAppProductType ProductType;
        public string TransactionId;
        public string FailReason;
        public bool IsSuccess;
    }
}
