/*
 * Fills a challenge row from its cell model: profile, name, date, online indicator and accept
 * label, with the remove button enabled. An empty model clears these and disables removal. The
 * remove click asks PokerApp to delete the challenge by id and then raises RemovalRequested with
 * this cell. The click handlers are attached in OnStart, and every listener of the remove button
 * is cleared on release.
 */
using System;
using PokerKO.Net;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Game.Components;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Components.InboxChallenge
{
    /// <summary>
    ///     Inbox challenge table cell: who challenged and when, whether the challenger is online. A click on the cell
    ///     accepts (challenges back); the remove button declines the challenge.
    /// </summary>
    public sealed class InboxChallengeItemCell : TableCellController<InboxChallengeItemCellModel>
    {
        #region Events

        /// <summary>
        /// Raised only after the delete request has been sent; subscribers decide what happens to
        /// the row.
        /// </summary>
        public event Action<InboxChallengeItemCell> RemovalRequested;

        #endregion

        #region Serialized Fields

        [SerializeField]
        private ProfileController _profileController;

        [SerializeField]
        private ExtendedText _name;

        [SerializeField]
        private Text _date;

        [SerializeField]
        private GameObject _onlineIndicator;

        [SerializeField]
        private Text _acceptText;

        [SerializeField]
        private ExtendedButton _removeButton;

        #endregion

        #region Private Methods

        protected override void OnStart()
        {
            base.OnStart();
            ReassignButtonClickHandler();
            _removeButton.PointerClick.AddListener(OnRemoveButtonClicked);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // RemoveAllListeners clears every listener of the remove button, not only the one
            // added in OnStart.
            _removeButton.PointerClick.RemoveAllListeners();
        }

        protected override void OnCellModelChanged(InboxChallengeItemCellModel cellModel)
        {
            var challenge = cellModel.ChallengeItem;

            // The cell is activated each time a model is applied; OnApplyEmptyCellModel does not
            // deactivate it.
            gameObject.SetActive(true);
            _profileController.Model = challenge.Profile;
            _name.SetText(challenge.Profile.UserName);
            _date.text = challenge.Date;
            _onlineIndicator.SetActive(challenge.Profile.IsOnline);
            _acceptText.text = AppConfig.TextsConfig.Config.InboxStrings.ChallengeAcceptText;
            _removeButton.interactable = true;
        }

        protected override void OnApplyEmptyCellModel()
        {
            _profileController.Model = null;
            _name.SetEmpty();
            _date.text = string.Empty;
            _onlineIndicator.SetActive(false);
            _acceptText.text = string.Empty;
            _removeButton.interactable = false;
        }

        private void OnRemoveButtonClicked()
        {
            // Clicks on an empty or not yet loaded cell are ignored, so no delete is sent without
            // a ChallengeItem.
            if (null == CellModel || !CellModel.IsLoaded)
            {
                return;
            }

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            MonoSingleton<PokerApp>.Instance.DeleteGameChallenge(CellModel.ChallengeItem.Id);
            RemovalRequested.SafeInvoke(this);
        }

        #endregion
    }
}
