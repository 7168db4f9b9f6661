/*
 * Cell data for one store offer, built from a server StoreItem. The item type picks the sale
 * badge, and the prices are localized strings from InAppController. The sale price type also
 * becomes the product type. OnModelDataWasLoaded copies every field from another
 * StoreItemCellModel passed as data[0], so a model made with the empty constructor can take the
 * values of one built from a StoreItem.
 */
using System.Collections.Generic;
using PokerKO.UI.Components.Table;
using SyroLio.InApp;
using PokerKO.Net.Messages.GetStoreItems;
using System.Xml.Serialization;
using SyroLio.Core;


namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public sealed class StoreItemCellModel : TableCellModel
    {
        #region Internal Data
        /// <summary>
        /// Item type to badge: 2 is MostPopular, 5 is BestValue, and the other types from 0 to 5
        /// are None; any type outside 0..5 throws KeyNotFoundException in the constructor.
        /// </summary>
        private readonly Dictionary<int, SpecialSaleType> _saleTypeMap =
          new Dictionary<int, SpecialSaleType>()
        {
            {0, SpecialSaleType.None},
            {1, SpecialSaleType.None},
            {2, SpecialSaleType.MostPopular},
            {3, SpecialSaleType.None},
            {4, SpecialSaleType.None},
            {5, SpecialSaleType.BestValue}
        };
        #endregion

        #region Public Properties
        public int ChipsSaleItemType;
        public bool IsSpecialOffer;
        public int ChipsAmount;
        public int JokersAmount;
        public SpecialSaleType SpecialSaleType;
        public string OldPrice;
        public string NewPrice;
        public InAppProductType ProductType;
        #endregion

        #region Constructors

        public StoreItemCellModel() 
        {
        }

        public StoreItemCellModel(int itemType, StoreItem storeItem) 
        {
            ChipsSaleItemType = itemType;
            IsSpecialOffer = storeItem.IsSale;
            // The badge comes only from the item type; IsSale is kept separately and overrides the
            // badge at display time.
            SpecialSaleType = _saleTypeMap[itemType];
            ChipsAmount = storeItem.ChipsAmount;
            JokersAmount = storeItem.JokersAmount;
            OldPrice = InAppController.Instance.GetLocalizedPriceString((InAppProductType)storeItem.NormalPriceType);
            NewPrice = InAppController.Instance.GetLocalizedPriceString((InAppProductType)storeItem.SalePriceType);
            // The purchasable product is the sale price type, the same one shown in NewPrice.
            ProductType = (InAppProductType)storeItem.SalePriceType;
        }

        #endregion

        #region TableCellModel Implementation

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            // data[0] must be a StoreItemCellModel or the cast throws.
            var cell = (StoreItemCellModel)data[0];
            ChipsSaleItemType = cell.ChipsSaleItemType;
            IsSpecialOffer = cell.IsSpecialOffer;
            ChipsAmount = cell.ChipsAmount;
            JokersAmount = cell.JokersAmount;
            SpecialSaleType = cell.SpecialSaleType;
            OldPrice = cell.OldPrice;
            NewPrice = cell.NewPrice;
            ProductType = cell.ProductType;
        }

        #endregion
    }
}
