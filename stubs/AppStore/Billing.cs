// Stands in for the device's app store billing (App Store / Google Play) that the game's InAppController buys through.
// Nothing is paid here: a purchase is refused as unpaid, unless a test's own call approved it beforehand.
using System;
using System.Collections.Generic;

namespace AppStore
{
    public sealed class PurchaseResult
    {
        public string ProductId;
        public bool IsSuccess;
        public string TransactionId;
        public string Error;
    }

    public static class Billing
    {
        private static readonly List<string> _requests = new List<string>();
        private static int _approvedPurchases;
        private static int _transactions;

        // The products the game asked to buy, in order.
        public static IList<string> Requests
        {
            get { return _requests; }
        }

        // For a test: the next purchases (this many) are paid.
        public static void ApprovePurchases(int count)
        {
            _approvedPurchases += count;
        }

        public static void Purchase(string productId, Action<PurchaseResult> callback)
        {
            _requests.Add(productId);
            var result = new PurchaseResult { ProductId = productId };
            if (_approvedPurchases > 0)
            {
                _approvedPurchases--;
                result.IsSuccess = true;
                result.TransactionId = "transaction-" + (++_transactions);
            }
            else
            {
                result.Error = "unpaid";
            }
            Console.WriteLine("[AppStore] purchase {0}: {1}", productId, result.IsSuccess ? result.TransactionId : result.Error);
            callback(result);
        }

        // Forgets the requests and approvals (a new run).
        public static void Reset()
        {
            _requests.Clear();
            _approvedPurchases = 0;
        }
    }
}
