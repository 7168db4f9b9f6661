/*
 * Text panel that shows a bonus caption and description; SetText writes both together, and
 * BonusObjectComponent fills it at start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components
{
    public sealed class BonusInfoPanel : SyroLio.UI.MGComponent
    {
        #region Private Fields

        [SerializeField]
        private Text _infoPanelCaption;
        [SerializeField]
        private Text _infoPanelDescription;

        #endregion

        #region Public Methods

        public void SetText(string caption, string description)
        {
            _infoPanelCaption.text = caption;
            _infoPanelDescription.text = description;
        }

        #endregion
    }
}
