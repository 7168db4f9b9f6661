/*
 * Popup that tells the player the installed version is outdated, with a fixed English title and
 * description. Its Store button opens the store deep link from AppConfig. The click handler is
 * attached in OnStart and detached in OnClosed.
 */
using SyroLio.Core;
using SyroLio.UI.Commands;
using PokerKO.UI.Commands;
using PokerKO.UI.Components;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.ShopItem;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class OutdatedVersionWindowController: PopUpWindowController
    {
        #region Inspector Fields

        [SerializeField]
        Text _titleText;

        [SerializeField]
        Text _descriptionText;

        [SerializeField]
        TextedButton _storeButton;

        #endregion

        #region PopUpWindowController Implementation

        protected override void OnStart()
        {
            base.OnStart();

            // These texts are literals rather than entries from the texts config.
            _titleText.text = "OUTDATED VERSION";
            _descriptionText.text = "Please install the latest update";
            _storeButton.Text.text = "Store";
            _storeButton.Button.PointerClick.AddListener(OnStoreButtonClicked);
            _storeButton.gameObject.SetActive(true);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            // Detaches the handler attached in OnStart so the button holds no reference to this
            // window after it closes.
            _storeButton.Button.PointerClick.RemoveListener(OnStoreButtonClicked);
        }
        #endregion

        #region Callbacks

        void OnStoreButtonClicked(){
            Application.OpenURL(AppConfig.StringsConfig.kStoreDeepLink);
        }

        #endregion

    }
}
