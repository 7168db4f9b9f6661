/*
 * Fills a gift row from its cell model: profile and name, chip amount, and a description and
 * button label chosen by InboxItemType. An empty model clears these texts but keeps the cell
 * active. GetCoinsParent exposes the transform where collected coins appear.
 */
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.InboxGiftItem
{
    /// <summary>
    ///     Inbox gift table cell: chips sent by a friend or by the casino, a friend's request for chips, a special
    ///     offer. A click on the cell collects, sends or buys.
    /// </summary>
    public sealed class InboxItemCell : TableCellController<InboxItemCellModel>
    {
        /// <summary>
        /// The thousands-grouped amount is placed after "$ ".
        /// </summary>
        private const string kChipsAmountFormat = "$ {0}";

        #region Serialized Fields

        [SerializeField]
        private ProfileController _profileController;

        [SerializeField]
        private ExtendedText _name;

        [SerializeField]
        private Text _description;

        [SerializeField]
        private Text _amount;

        [SerializeField]
        private Text _buttonText;

        [SerializeField]
        private Transform _coinsParent;

        #endregion

        #region Public Methods

        // Where the coins of a collected gift burst out.
        public Transform GetCoinsParent()
        {
            return _coinsParent;
        }

        #endregion

        #region Private Methods

        protected override void OnStart()
        {
            base.OnStart();
            ReassignButtonClickHandler();
        }

        protected override void OnCellModelChanged(InboxItemCellModel cellModel)
        {
            var strings = AppConfig.TextsConfig.Config.InboxStrings;
            var item = cellModel.GiftItem;

            gameObject.SetActive(true);
            _profileController.Model = item.Profile;
            // With a null profile the name is emptied, and the profile controller still receives
            // null.
            if (null != item.Profile)
            {
                _name.SetText(item.Profile.UserName);
            }
            else
            {
                _name.SetEmpty();
            }

            // An amount of zero or less leaves the amount text empty.
            _amount.text = item.Amount > 0 ? string.Format(kChipsAmountFormat, UIService.FormatNumberByThousands(item.Amount)) : string.Empty;
            switch (item.InboxItemType)
            {
                case InboxItemType.CasinoChips:
                    _description.text = strings.CasinoChipsReceivedText;
                    _buttonText.text = strings.CollectInboxItemText;
                    break;
                case InboxItemType.PlayerChipsRequest:
                    _description.text = strings.GiftRequestText;
                    _buttonText.text = strings.SendText;
                    break;
                case InboxItemType.SpecialOffer:
                    // A special offer puts both the chip amount and the price, each
                    // thousands-grouped, into SpecialOfferFormat.
                    _description.text = string.Format(strings.SpecialOfferFormat, UIService.FormatNumberByThousands(item.Amount),
                        UIService.FormatNumberByThousands(item.Price));
                    _buttonText.text = strings.BuyText;
                    break;
                // Any other item type shows the chips received text with the collect label.
                default:
                    _description.text = strings.ChipsReceivedText;
                    _buttonText.text = strings.CollectInboxItemText;
                    break;
            }
        }

        /// <summary>
        /// Unlike OnCellModelChanged, this does not change the cell's active state.
        /// </summary>
        protected override void OnApplyEmptyCellModel()
        {
            _profileController.Model = null;
            _name.SetEmpty();
            _description.text = string.Empty;
            _amount.text = string.Empty;
            _buttonText.text = string.Empty;
        }

        #endregion
    }
}
