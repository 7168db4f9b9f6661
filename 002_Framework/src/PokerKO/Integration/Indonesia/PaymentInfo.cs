/*
 * Payment payload for an Indonesian integration. Every property is a string, including Amount and
 * updated_at, so callers parse numbers and times themselves.
 */
using System.Diagnostics.CodeAnalysis;

namespace PokerKO.Integration.Indonesia
{
    /// <summary>
    /// The suppression lets property names keep underscores so they match the external payload's
    /// keys. Renaming them would change the names any name-based serializer reads or writes.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Payload of external integration, naming shall be preserved.")]
    public sealed class PaymentInfo
    {
        public string app_id { get; set; }

        public string client_appkey { get; set; }

        public string user_id { get; set; }

        public string user_ip { get; set; }

        public string user_mdn { get; set; }

        public string merchant_transaction_id { get; set; }

        public string transaction_description { get; set; }

        public string payment_method { get; set; }

        public string Currency { get; set; }

        public string Amount { get; set; }

        public string item_id { get; set; }

        public string item_name { get; set; }

        public string updated_at { get; set; }

        public string custom { get; set; }

        public string status_code { get; set; }

        public string reference_id { get; set; }
    }
}
