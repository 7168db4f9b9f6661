/*
 * Writes a price into the store's SaleFormat text from config; StoreItemCell passes the old price
 * here for special offers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public sealed class SpecialOfferView : SyroLio.UI.MGComponent {
        
        #region Inspector Fields

        [SerializeField]

        private Text        _priceText;

        #endregion
      
        #region Public API        

        public void SetPrice(string price)
        {
            _priceText.text = string.Format(AppConfig.TextsConfig.Config.StoreStrings.SaleFormat, price);
        }
        
        #endregion
    }
}
