/*
 * Popup listing poker hand ranks. The table is filled once in OnStart from a UIService data
 * provider. Each opening scrolls back to the top and plays the window sound, which closing plays
 * again. OnReleaseResources removes the close listener and clears the table model.
 */
using SyroLio.Core;
using PokerKO.UI.Components;
using PokerKO.UI.Components.HandRankInfo;
using PokerKO.UI.Components.Table;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Submenus
{
    public sealed class HandRankInfoSubMenu : PopUpWindowController
    {
        [SerializeField]
        private Text _caption;

        [SerializeField]
        private ExtendedButton _closeButton;
        
        [SerializeField]
        private Table _table;

        protected override void OnStart()
        {
            base.OnStart();

            _caption.text = AppConfig.TextsConfig.Config.HandRanksSubmenuStrings.Caption;
            _closeButton.PointerClick.AddListener(Close);
            _table.Model = new TableModel(UIService.CreateHandRankInfoDataProvider(),
                                          1,
                                          typeof(HandRankCompositeCell));
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            // Vector2.up is (0, 1), which is the top of the ScrollRect content, so every opening
            // starts at the first hand rank.
            _table.View.ScrollRect.normalizedPosition = Vector2.up;

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _closeButton.PointerClick.RemoveAllListeners();
            _table.Model = null;
        }
    }
}
