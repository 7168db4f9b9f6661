/*
 * Model for one challengeable friend row: User comes from data[0] on load, and IsSelected holds
 * the row's toggle state.
 */
using PokerKO.Domain;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby;

namespace PokerKO.UI.Lobby.Components.ChallengeableFriendItem
{
    public sealed class ChallengeableFriendItemCellModel : TableCellModel
    {
        #region Public Fields
        /// <summary>
        /// Written by ChallengeableFriendItemCell.SetSelected; loading new data replaces User but
        /// leaves this flag unchanged.
        /// </summary>
        public bool IsSelected;
        #endregion

        #region Properties

        public ChallengeableFriendItemCellModel() { }

        public ChallengeableUser User { get; private set; }

        #endregion

        #region Protected Methods

        protected override void OnModelDataWasLoaded(params object[] data)
        {
            User = (ChallengeableUser) data[0];
        }

        #endregion
    }
}
