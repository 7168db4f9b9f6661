/*
 * Derives each product's price, price text and store id from the name of its InAppProductType. It
 * starts a purchase as an AppStorePurchaseCommand on this singleton's GameObject, passing itself
 * and the product type as the command's arguments.
 */
using System.Globalization;
using SyroLio.Core;

namespace SyroLio.InApp
{
    // The in-app store: the price of each product (in US dollars, as its name says: Price499 costs 4.99) and its
    // purchase through the device's app store.
    public sealed class InAppController : MonoSingleton<InAppController>, IInAppController
    {
        private const string kCurrency = "USD";
        private const string kPriceFormat = "${0}";
        private const string kProductIdFormat = "pokerko.chips.{0}";
        private const string kPriceTypePrefix = "Price";

        public InAppPurchaseCommand MakePurchase(InAppProductType productType)
        {
            return MonoCommand.ExecuteOn<AppStorePurchaseCommand>(gameObject, this, productType);
        }

        public decimal GetPrice(InAppProductType productType)
        {
            // For Price1999, the five-letter prefix is dropped, "1999" is parsed and the result is
            // divided by 100, giving 19.99.
            return decimal.Parse(productType.ToString().Substring(kPriceTypePrefix.Length), CultureInfo.InvariantCulture) / 100m;
        }

        public string GetCurrencyString(InAppProductType productType)
        {
            return kCurrency;
        }

        public string GetLocalizedPriceString(InAppProductType productType)
        {
            // For Price099, the price 0.99 is formatted with two decimals, giving "$0.99".
            return string.Format(kPriceFormat, GetPrice(productType).ToString("0.00", CultureInfo.InvariantCulture));
        }

        public string GetProductId(InAppProductType productType)
        {
            // For Price4999, this gives "pokerko.chips.price4999".
            return string.Format(kProductIdFormat, productType.ToString().ToLowerInvariant());
        }
    }
}
