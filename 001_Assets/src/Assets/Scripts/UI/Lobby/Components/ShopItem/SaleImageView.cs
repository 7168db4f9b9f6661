/*
 * Shows the badge that matches a SpecialSaleType and hides the other two; StoreItemCell drives it
 * for each store item.
 */
using UnityEngine;

namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public class SaleImageView : SyroLio.UI.MGComponent
    {
        #region Inspector Fields
       
        [SerializeField]
        private GameObject        _specialSaleBestValue;
        
        [SerializeField]
        private GameObject        _specialSaleMostPopular;
        
        [SerializeField]
        private GameObject        _specialSaleSpecialOffer;

        #endregion

        #region Public API
        
        public void SetSaleType(SpecialSaleType saleType)
        {
            // Each badge is tested on its own, so a matching type shows exactly one badge and None
            // hides all three.
            _specialSaleBestValue.SetActive(saleType == SpecialSaleType.BestValue);
            _specialSaleMostPopular.SetActive(saleType == SpecialSaleType.MostPopular);
            _specialSaleSpecialOffer.SetActive(saleType == SpecialSaleType.SpecialOffer);
        }
        
        #endregion
    }
}
