/*
 * Renders one store table cell from a StoreItemCellModel. It shows the chips sprite loaded from
 * Resources by item type, the background and the chips and jokers gradient colours chosen by sale
 * type, the sale badge, the prices and the amount lines. The sale-type lookup maps are built
 * lazily from the inspector fields on first access and then reused for every model this cell
 * shows. OnStart rebinds the base click handler once the cell starts.
 */
using System.Collections.Generic;
using SyroLio.Core;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.ShopItem
{
    public sealed class StoreItemCell : TableCellController<StoreItemCellModel>
    {
        #region Static Values

        /// <summary>
        /// Resources path for the chip sprite; item type 3 loads "ChipsSaleItem3".
        /// </summary>
        private const string                        kChipsImageNameFormat           = "ChipsSaleItem{0}";
        private const string                        kSpecialSaleImageNameFormat     = "SpecialSale{0}";
        /// <summary>
        /// Produces e.g. "+ 2 " followed by the plural jokers text.
        /// </summary>
        private const string                        kJokerTextFormat                = "+ {0} {1}";
        #endregion

        #region Inspector Fields

        [SerializeField]
        private Sprite                              _normalBackgroundImage;
        
        [SerializeField]
        private Sprite                              _specialSaleBackgroundImage;

        /// <summary>
        /// Needs at least two colours: index 0 is the gradient start and index 1 the end; a shorter
        /// array throws when a model is applied.
        /// </summary>
        [SerializeField]
        private Color[]                             _normalPriceColor;
        
        [SerializeField]
        private Color[]                             _specialSalePriceColor;

        [SerializeField]
        private Image                               _background;
        
        [SerializeField]
        private Image                               _chipsImage;

        [SerializeField]
        private Text                                _chipsAmount;
       
        [SerializeField]
        private Text                                _jokersAmount;

        [SerializeField]
        private TextGradient                        _chipsGradient;

        [SerializeField]
        private TextGradient                        _jokerGradient;
        
        [SerializeField]
        private Text                                _buttonText;

        [SerializeField]
        private SaleImageView                       _saleImageView;

        [SerializeField]
        private SpecialOfferView                    _specialOfferView;
        #endregion

        #region Private Fields
        /// <summary>
        /// Built on first access by the BackgroundImageMap property, not at construction.
        /// </summary>
        private Dictionary<SpecialSaleType, Sprite> _backgroundImageMap;
        private Dictionary<SpecialSaleType, Color[]> _priceColorMap;

        #endregion


        #region Properties
        private Dictionary<SpecialSaleType, Sprite> BackgroundImageMap
        {
            get
            {
                if (null == _backgroundImageMap)
                {
                    InitializeBackgroundMap();
                }
                return _backgroundImageMap;
            }
        }

        private Dictionary<SpecialSaleType, Color[]> PriceColorMap
        {
            get
            {
                if (null == _priceColorMap)
                {
                    InitializePriceColorMap();
                }
                return _priceColorMap;
            }
        }
        #endregion

        #region TableCellController Implementation

        protected override void OnStart()
        {   
            base.OnStart();
            ReassignButtonClickHandler();
        }

        protected override void OnCellModelChanged(StoreItemCellModel cellModel)
        {
            // The map covers None, BestValue, MostPopular and SpecialOffer; any other sale type
            // throws KeyNotFoundException here.
            this._chipsGradient.StartColor = PriceColorMap[cellModel.SpecialSaleType][0];
            this._chipsGradient.EndColor = PriceColorMap[cellModel.SpecialSaleType][1] ;
            this._jokerGradient.StartColor = PriceColorMap[cellModel.SpecialSaleType][0];
            this._jokerGradient.EndColor = PriceColorMap[cellModel.SpecialSaleType][1] ;

            _chipsImage.sprite = Resources.Load<Sprite>(string.Format(kChipsImageNameFormat, cellModel.ChipsSaleItemType));
            _background.sprite = BackgroundImageMap[cellModel.SpecialSaleType];
            // IsSpecialOffer changes only the badge; background and colours still follow
            // cellModel.SpecialSaleType.
            _saleImageView.SetSaleType(cellModel.IsSpecialOffer ? SpecialSaleType.SpecialOffer : cellModel.SpecialSaleType);
            // The old price is written only for special offers; otherwise the special-offer view
            // keeps whatever text it had.
            if (cellModel.IsSpecialOffer)
            {
                _specialOfferView.SetPrice(cellModel.OldPrice);
            }
            _buttonText.text = cellModel.NewPrice;
            _chipsAmount.text = UIService.FormatNumberWithThousandSeperator(cellModel.ChipsAmount);

            // 1 joker uses the singular text, more than 1 the plural, and 0 or fewer clears the
            // line.
            if(cellModel.JokersAmount > 0)
            {
                var jokerText = cellModel.JokersAmount > 1 ? AppConfig.TextsConfig.Config.StoreStrings.MulitpleJokersText : AppConfig.TextsConfig.Config.StoreStrings.SingleJokerText;
                _jokersAmount.text = string.Format(kJokerTextFormat, cellModel.JokersAmount, jokerText);
            }
            else
            {
                _jokersAmount.text = string.Empty;
            }
        }

        /// <summary>
        /// Nothing is reset for an empty model, so the cell keeps its last content.
        /// </summary>
        protected override void OnApplyEmptyCellModel()
        {
            
        }

        #endregion

        #region Private API

        /// <summary>
        /// All three sale types share the special-sale background; only None uses the normal one.
        /// </summary>
        private void InitializeBackgroundMap()
        {
            _backgroundImageMap = new Dictionary<SpecialSaleType, Sprite>() 
            { 
                { SpecialSaleType.None, _normalBackgroundImage }, 
                { SpecialSaleType.BestValue, _specialSaleBackgroundImage }, 
                { SpecialSaleType.MostPopular, _specialSaleBackgroundImage }, 
                { SpecialSaleType.SpecialOffer, _specialSaleBackgroundImage }
            };  
        }

        private void InitializePriceColorMap()
        {
            _priceColorMap = new Dictionary<SpecialSaleType, Color[]>() 
            { 
                { SpecialSaleType.None, _normalPriceColor }, 
                { SpecialSaleType.BestValue, _specialSalePriceColor }, 
                { SpecialSaleType.MostPopular, _specialSalePriceColor }, 
                { SpecialSaleType.SpecialOffer, _specialSalePriceColor }
            };  
        }
        #endregion

    }
}
