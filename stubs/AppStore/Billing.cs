// Stands in for the device's app store billing (App Store / Google Play) that the game's InAppController buys through.
// Nothing is paid here: a purchase is refused as unpaid, unless a test's own call approved it beforehand. The store
// answers on a later frame, as a store does, and keeps the transactions it was paid for (the receipts a game server
// checks).
using System;
using System.Collections.Generic;
using UnityEngine;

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
        private static readonly HashSet<string> _paidTransactions = new HashSet<string>();
        private static int _approvedPurchases;

        // For a test: the next purchases (this many) are paid.
        public static void ApprovePurchases(int count)
        {
            _approvedPurchases += count;
        }

        // Whether the store was paid for that transaction (a receipt's check).
        public static bool WasPaid(string transactionId)
        {
            return _paidTransactions.Contains(transactionId);
        }

        public static void Purchase(string productId, Action<PurchaseResult> callback)
        {
            var result = new PurchaseResult();
            if (_approvedPurchases > 0)
            {
                _approvedPurchases--;
                result.IsSuccess = true;
                result.TransactionId = "transaction-" + Guid.NewGuid().ToString("N");
                _paidTransactions.Add(result.TransactionId);
            }
            else
            {
                result.Error = "unpaid";
            }
            Console.WriteLine("[AppStore] purchase {0}: {1}", productId, result.IsSuccess ? result.TransactionId : result.Error);

            Action answer = null;
            answer = () =>
            {
                Player.Updated -= answer;
                callback(result);
            };
            Player.Updated += answer;
        }
    }
}
