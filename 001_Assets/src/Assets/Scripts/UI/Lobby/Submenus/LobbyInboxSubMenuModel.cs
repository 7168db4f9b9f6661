/*
 * Holds what the inbox window needs: the two item providers, a table model for each tab, the
 * shared InboxCounter and which tab is active. The item counts are not stored; each is read live
 * from its table model's CellQuantity, so it follows the table. IsGiftsTabActive is a plain field
 * that the window sets and then publishes with SetChanged, and the other references are fixed at
 * construction.
 */
using SyroLio.Core;
using PokerKO.UI.Components.Table;
using PokerKO.Domain;
using PokerKO.UI.Lobby.Components.InboxChallenge;
using PokerKO.UI.Lobby.Components.InboxGiftItem;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyInboxSubMenuModel : Observable
    {
        public readonly InboxChallengeItemsDataProvider InboxChallengeItemsDataProvider;
        public readonly InboxItemsDataProvider InboxGiftItemsDataProvider;
        public readonly TableModel ChallengesTableModel;
        public readonly TableModel GiftsTableModel;
        public readonly InboxCounter InboxCounter;
        public bool IsGiftsTabActive;

        public LobbyInboxSubMenuModel(InboxChallengeItemsDataProvider inboxChallengeItemsDataProvider,
            InboxItemsDataProvider inboxGiftItemsDataProvider, TableModel challengesTableModel, 
            TableModel giftsTableModel, InboxCounter inboxCounter)
        {
            InboxChallengeItemsDataProvider = inboxChallengeItemsDataProvider;
            InboxGiftItemsDataProvider = inboxGiftItemsDataProvider;
            ChallengesTableModel = challengesTableModel;
            GiftsTableModel = giftsTableModel;
            InboxCounter = inboxCounter;
        }

        public int ChallengesQuantity
        {
            get { return ChallengesTableModel.CellQuantity; }
        }

        public int GiftsQuantity
        {
            get { return GiftsTableModel.CellQuantity; }
        }
    }
}
