using AppStore;

namespace SyroLio.InApp
{
    // Buys a product (args: the InAppController, the InAppProductType) from the device's app store; finishes with
    // success once the store says it is paid.
    public sealed class AppStorePurchaseCommand : InAppPurchaseCommand
    {
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[1] must be an InAppProductType, the order in which InAppController.MakePurchase
            // passes it.
            Result.ProductType = (InAppProductType)args[1];
            Billing.Purchase(((InAppController)Controller).GetProductId(Result.ProductType), OnPurchased);
        }

        protected override void OnPurchaseTimedOut()
        {
            Result.FailReason = "timed out";
            FinishCommand(false);
        }

        private void OnPurchased(PurchaseResult purchase)
        {
            // A store callback that arrives after a timeout or finish is dropped, so the result is
            // not overwritten and the command is not finished twice.
            if (!IsRunning)
            {
                return;
            }

            Result.IsSuccess = purchase.IsSuccess;
            Result.TransactionId = purchase.TransactionId;
            // FailReason takes the store's error even on success.
            Result.FailReason = purchase.Error;
            FinishCommand(purchase.IsSuccess);
        }
    }
}
