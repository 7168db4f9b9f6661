// Stands in for the device's app store billing (App Store / Google Play) that the game's InAppController buys through.
// Nothing is paid here: a purchase is refused as unpaid, unless a test's own call approved it beforehand.
using System;

namespace AppStore
{
    public sealed class PurchaseResult
    {
        public bool IsSuccess;
        public string TransactionId;
        public string Error;
    }

    public static class Billing
    {
        private static int _approvedPurchases;

        // For a test: the next purchases (this many) are paid.
        public static void ApprovePurchases(int count)
        {
            _approvedPurchases += count;
        }

        public static void Purchase(string productId, Action<PurchaseResult> callback)
        {
            var result = new PurchaseResult();
            if (_approvedPurchases > 0)
            {
                _approvedPurchases--;
                result.IsSuccess = true;
                result.TransactionId = "transaction-" + Guid.NewGuid().ToString("N");
            }
            else
            {
                result.Error = "unpaid";
            }
            Console.WriteLine("[AppStore] purchase {0}: {1}", productId, result.IsSuccess ? result.TransactionId : result.Error);
            callback(result);
        }
    }
}
