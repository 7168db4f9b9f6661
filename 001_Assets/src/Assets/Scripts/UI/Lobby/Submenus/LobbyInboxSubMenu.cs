/*
 * Drives the lobby inbox pop-up, which lists gifts and challenges in one table with two tabs. When
 * a model is applied, the window takes the two data providers from it, subscribes to their
 * DataUpdated events and registers them as observers of the shared AppModel InboxCounter; closing,
 * releasing resources or applying the next model undoes both. Each model change refreshes the tab
 * badges and tab colours, then swaps the table model after a half-second delay, and cells that
 * come into view get click and removal handlers. Clicking a challenge sends a game challenge and
 * waits for GameCreated to open the play-now window; clicking a gift sends a ProcessGift request
 * and sets the player's chips from the reply.
 */
using System.Collections;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Domain;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.Net.Messages;
using PokerKO.Net;
using PokerKO.Net.Messages.Gifts;
using PokerKO.UI.Lobby.Components.InboxChallenge;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.InboxGiftItem;
using PokerKO.UI.Lobby.Submenus;
using PokerKO.UI.Game;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using PokerKO.Net.Commands;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyInboxSubMenu : PopUpWindowControllerWithModel<LobbyInboxSubMenuModel>
    {
        [SerializeField] private Text _caption;
        [SerializeField] private Text _giftsTabCaption;
        [SerializeField] private Text _challengesTabCaption;
        [SerializeField] private GameObject _giftsCounterGameObject;
        [SerializeField] private Text _giftsCount;
        [SerializeField] private ExtendedButton _giftsTabButton;
        [SerializeField] private Image _giftsTabImage;
        [SerializeField] private GameObject _challengesCounterGameObject;
        [SerializeField] private GameObject _coins;
        [SerializeField] private Text _challengesCount;
        [SerializeField] private ExtendedButton _challengesTabButton;
        [SerializeField] private Image _challengesTabImage;
        [SerializeField] private ExtendedButton _closeButton;
        [SerializeField] private Table _table;
        [SerializeField] private EmptyInboxIndicator _emptyInboxIndicator;
        
        /// <summary>
        /// Kept between model applications so the previous providers can be unsubscribed and taken
        /// off the InboxCounter before the next model's providers replace them.
        /// </summary>
        private InboxChallengeItemsDataProvider _inboxChallengeItemsDataProvider;
        private InboxItemsDataProvider _inboxGiftItemsDataProvider;
        
        protected override void OnStart()
        {
            base.OnStart();
            
            // These listeners are removed in OnReleaseResources rather than in OnClosed, so they
            // stay attached across closing and reopening the window.
            _giftsTabButton.PointerClick.AddListener(OnGiftsTabClicked);
            _challengesTabButton.PointerClick.AddListener(OnChallengesTabClicked);
            _closeButton.PointerClick.AddListener(Close);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _giftsTabButton.PointerClick.RemoveAllListeners();
            _challengesTabButton.PointerClick.RemoveAllListeners();
            _closeButton.PointerClick.RemoveAllListeners();

            // The null checks cover a release that happens before any model was applied.
            if(_inboxChallengeItemsDataProvider != null)
            {
                _inboxChallengeItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxChallengeItemsDataProvider);
            }
            if (_inboxGiftItemsDataProvider != null)
            {
                _inboxGiftItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxGiftItemsDataProvider);
            }
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);
            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnClosed()
        {
            base.OnClosed();

            SoundManager.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
            // GameCreated is subscribed only after a challenge click; removing it here stops
            // OnGameCreated from opening a play-now window after the inbox is closed, and removing
            // a handler that is not attached does nothing.
            PokerApp.Instance.GameCreated -= OnGameCreated;
            _table.CellsBecameVisible -= OnCellsBecameVisible;
            if(_inboxChallengeItemsDataProvider != null)
            {
                _inboxChallengeItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxChallengeItemsDataProvider);
            }
            if (_inboxGiftItemsDataProvider != null)
            {
                _inboxGiftItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxGiftItemsDataProvider);
            }
            
            // Handlers attached in OnCellsBecameVisible are detached from the cells visible now,
            // before the table model is cleared.
            var visibleCells = _table.GetVisibleViewsList();
            foreach (var cell in visibleCells)
            {
                cell.Clicked -= OnItemClicked;
                
                if (cell is InboxChallengeItemCell)
                {
                    (cell as InboxChallengeItemCell).RemovalRequested -= OnChallengeRemovalRequested;   
                }
            }

            // Hides the coin burst left over from collecting a gift.
            _coins.SetActive(false);
            // Clearing the model and reloading with null leaves the table empty;
            // OnPopUpWindowModelChanged sets a table model again after its delay.
            _table.Model = null;
            
            _table.ReloadTable(null);
        }

        protected override void OnPopUpWindowModelApplied(LobbyInboxSubMenuModel model)
        {
            base.OnPopUpWindowModelApplied(model);

            // Applying null skips all rewiring and leaves the current provider subscriptions as
            // they are.
            if (model == null)
                return;
            
            // Detaches the previous model's providers first, so applying a model again does not
            // register observers or handlers twice.
            if (_inboxGiftItemsDataProvider != null)
            {
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxGiftItemsDataProvider);
                _inboxGiftItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
            }

            if (_inboxChallengeItemsDataProvider != null)
            {
                AppModel.Instance.InboxCounter.RemoveObserver(_inboxChallengeItemsDataProvider);
                _inboxChallengeItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
            }
            
            _inboxGiftItemsDataProvider = model.InboxGiftItemsDataProvider;
            _inboxChallengeItemsDataProvider = model.InboxChallengeItemsDataProvider;

            _caption.text = AppConfig.TextsConfig.Config.InboxStrings.Caption;
            _giftsTabCaption.text = AppConfig.TextsConfig.Config.InboxStrings.GiftsTab;
            _challengesTabCaption.text = AppConfig.TextsConfig.Config.InboxStrings.ChallengesTab;
            // Removing before adding keeps exactly one handler per provider, even if the new model
            // carries the same provider instances.
            _inboxGiftItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
            _inboxChallengeItemsDataProvider.DataUpdated -= OnProviderDataUpdated;
            _inboxChallengeItemsDataProvider.DataUpdated += OnProviderDataUpdated;
            _inboxGiftItemsDataProvider.DataUpdated += OnProviderDataUpdated;

            // Opens on the Challenges tab only when there are no gifts but at least one challenge:
            // 0 gifts and 3 challenges picks Challenges, while 0 and 0 or 2 and 5 pick Gifts.
            if (model.GiftsQuantity == 0 && model.ChallengesQuantity > 0)
            {
                model.IsGiftsTabActive = false;
            }
            else
            {
                model.IsGiftsTabActive = true;
            }
            
            // Both providers stay registered until OnClosed, OnReleaseResources or the next model
            // application removes them.
            AppModel.Instance.InboxCounter.AddObserver(_inboxGiftItemsDataProvider);
            AppModel.Instance.InboxCounter.AddObserver(_inboxChallengeItemsDataProvider);
        }

        protected override void OnPopUpWindowModelChanged(LobbyInboxSubMenuModel model)
        {
            // Badges hide at zero and cap the shown number, so 7 shows "7" and 12 shows "9+".
            _giftsCounterGameObject.SetActive(model.GiftsQuantity > 0);
            _giftsCount.text = model.GiftsQuantity > 9 ? "9+" : model.GiftsQuantity.ToString();
            _challengesCounterGameObject.SetActive(model.ChallengesQuantity > 0);
            _challengesCount.text = model.ChallengesQuantity > 9 ? "9+" : model.ChallengesQuantity.ToString();
            // The active tab is tinted white and the other one black.
            _giftsTabImage.color = model.IsGiftsTabActive ? Color.white : Color.black;
            _challengesTabImage.color = model.IsGiftsTabActive ? Color.black : Color.white;
            // Remove-then-add keeps a single CellsBecameVisible handler however often the model
            // changes.
            _table.CellsBecameVisible -= OnCellsBecameVisible;
            _table.CellsBecameVisible += OnCellsBecameVisible;
            // The table is emptied at once and refilled after 0.5 seconds; the lambda reads
            // IsGiftsTabActive when it runs, so a tab switch inside the delay picks the newer tab.
            _table.Model = null;
            SetActiveEmptyInboxIndicator();

            ExecuteAfterDelay(0.5F, () =>
            {
                _table.Model = model.IsGiftsTabActive ? model.GiftsTableModel : model.ChallengesTableModel;
            });
        }

        /// <summary>
        /// Shows the empty indicator when the active tab has no items, passing true for Gifts and
        /// false for Challenges; for example, Gifts active with 0 gifts shows it with
        /// SetState(true), Challenges active with 2 challenges hides it.
        /// </summary>
        private void SetActiveEmptyInboxIndicator()
        {
            if (PopUpWindowModel.GiftsQuantity == 0 && PopUpWindowModel.IsGiftsTabActive == true)
            {
                _emptyInboxIndicator.gameObject.SetActive(true);
                _emptyInboxIndicator.SetState(true);
            }
            else if (PopUpWindowModel.ChallengesQuantity == 0 && PopUpWindowModel.IsGiftsTabActive == false)
            {
                _emptyInboxIndicator.gameObject.SetActive(true);
                _emptyInboxIndicator.SetState(false);
            }
            else
            {
                _emptyInboxIndicator.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs when either provider reports new data: copies the current count of that provider's
        /// table into the InboxCounter, then refreshes the badges and the empty indicator.
        /// </summary>
        private void OnProviderDataUpdated(VirtualDataProvider dataProvider)
        {
            if (PopUpWindowModel == null)
                return;
            
            // Both providers are taken off the counter around SetChanged and added back
            // afterwards, so the counter's notification is not delivered to them.
            PopUpWindowModel.InboxCounter.RemoveObserver(_inboxGiftItemsDataProvider);
            PopUpWindowModel.InboxCounter.RemoveObserver(_inboxChallengeItemsDataProvider);

            // Any provider other than the gifts one is treated as the challenges provider.
            if (dataProvider == _inboxGiftItemsDataProvider)
                PopUpWindowModel.InboxCounter.SetInboxGiftItemsCount(PopUpWindowModel.GiftsQuantity);
            else
                PopUpWindowModel.InboxCounter.SetInboxChallengeItemsCount(PopUpWindowModel.ChallengesQuantity);

            PopUpWindowModel.InboxCounter.SetChanged();
            PopUpWindowModel.InboxCounter.AddObserver(_inboxGiftItemsDataProvider);
            PopUpWindowModel.InboxCounter.AddObserver(_inboxChallengeItemsDataProvider);

            // Same badge rules as OnPopUpWindowModelChanged, applied here without resetting the
            // table.
            _challengesCounterGameObject.SetActive(PopUpWindowModel.ChallengesQuantity > 0);
            _challengesCount.text = PopUpWindowModel.ChallengesQuantity > 9 ? "9+" : PopUpWindowModel.ChallengesQuantity.ToString();
            _giftsCounterGameObject.SetActive(PopUpWindowModel.GiftsQuantity > 0);
            _giftsCount.text = PopUpWindowModel.GiftsQuantity > 9 ? "9+" : PopUpWindowModel.GiftsQuantity.ToString();
            SetActiveEmptyInboxIndicator();
        }

        private void OnGiftsTabClicked()
        {
            // Setting IsGiftsTabActive changes nothing on screen by itself; SetChanged publishes
            // the change to the model's observers.
            _emptyInboxIndicator.SetState(true);
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PopUpWindowModel.IsGiftsTabActive = true;
            PopUpWindowModel.SetChanged();
        }

        private void OnChallengesTabClicked()
        {
            _emptyInboxIndicator.SetState(false);
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PopUpWindowModel.IsGiftsTabActive = false;
            PopUpWindowModel.SetChanged();
        }

        /// <summary>
        /// A cell can become visible more than once, so each handler is removed before it is added
        /// to keep one subscription per cell; only challenge cells get the removal handler.
        /// </summary>
        private void OnCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (var tableCell in obj)
            {
                tableCell.Clicked -= OnItemClicked;
                tableCell.Clicked += OnItemClicked;
                
                var cell = tableCell as InboxChallengeItemCell;
                if (null != cell)
                {
                    cell.RemovalRequested -= OnChallengeRemovalRequested;
                    cell.RemovalRequested += OnChallengeRemovalRequested;
                }
            }
        }

        /// <summary>
        /// Detaches itself from the clicked cell so a second tap cannot repeat the challenge or the
        /// gift claim.
        /// </summary>
        private void OnItemClicked(TableCell obj)
        {
            SoundManager.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            obj.Clicked -= OnItemClicked;

            if (obj is InboxChallengeItemCell)
            {
                var challengeItemCell = (InboxChallengeItemCell) obj;
                var challengeInfo = challengeItemCell.CellModel.ChallengeItem;
                
                // Subscribing before sending means the GameCreated reply cannot be missed;
                // OnGameCreated unsubscribes after the first message.
                PokerApp.Instance.GameCreated += OnGameCreated;
                PokerApp.Instance.SendGameChallenge(new Net.Messages.SendGameChallenge.ChallengeData(challengeInfo.Profile.Id, 0));
                PopUpController.Instance.CreateChallengeWindow(
                    challengeInfo.Profile, challengeInfo.Profile.IsOnline);
                // The challenge leaves the inbox as soon as it is sent, without waiting for the
                // server.
                _inboxChallengeItemsDataProvider.RemoveElement(challengeItemCell.CellModel);
            }
            else
            {
                var inboxItemCell = (InboxItemCell) obj;

                // Only gifts of type None or PlayerChips play the coin animation and sound; every
                // gift type is still sent for processing.
                if (inboxItemCell.CellModel.GiftItem.InboxItemType == InboxItemType.None ||
                    inboxItemCell.CellModel.GiftItem.InboxItemType == InboxItemType.PlayerChips)
                {
                    ShowCoinsAnimation(inboxItemCell);
                    SoundManager.Instance.PlayEffect(SoundEffect.CollectCoinBurst);
                }

                var request = new ProcessGiftMessage(inboxItemCell.CellModel.GiftItem.Id);
                // The reply carries the new chip balance handled in OnGiftProcessed, while the
                // item is removed locally right away, whatever the reply.
                PokerApp.Instance.Execute(OperationCode.ProcessGift, request).
                    AddResponder(new Responder<PokerRemoteCommand>(OnGiftProcessed, OnGiftProcessedFault));
                _inboxGiftItemsDataProvider.RemoveElement(inboxItemCell.CellModel);
            }

            SetActiveEmptyInboxIndicator();
        }

        private void OnGiftProcessed(PokerRemoteCommand command)
        {
            var response = command.ResponseMessage as ProcessGiftResponseMessage;
            // The chip count is replaced by the server balance, not increased, and SetChanged
            // notifies the profile's observers.
            AppModel.Instance.PlayerProfile.Stats.Chips = response.Balance;
            AppModel.Instance.PlayerProfile.SetChanged();
        }

        private void OnGiftProcessedFault(PokerRemoteCommand command)
        {
        }

        private void OnChallengeRemovalRequested(InboxChallengeItemCell cell)
        {
            // The element is dropped without sending any challenge.
            _inboxChallengeItemsDataProvider.RemoveElement(cell.CellModel);
        }

        /// <summary>
        /// Places the coin burst over the clicked gift: parented to the cell's coin anchor, centred
        /// there in x and y with its z kept, then moved back under the window, where SetParent
        /// keeps its world position so it stays put if the cell goes away; switching it off first
        /// and on last restarts it for each gift.
        /// </summary>
        private void ShowCoinsAnimation(InboxItemCell inboxGiftItem)
        {
            _coins.SetActive(false);
            _coins.transform.SetParent(inboxGiftItem.GetCoinsParent());
            _coins.transform.localPosition = new Vector3(0, 0, _coins.transform.localPosition.z);
            _coins.transform.SetParent(transform);
            _coins.SetActive(true);
        }

        /// <summary>
        /// Handles the server's answer to a sent challenge: updates the profile from the message,
        /// unsubscribes so later games do not reach it, and opens the play-now window with match
        /// settings built from the message.
        /// </summary>
        private void OnGameCreated(GameCreatedMessage message)
        {
            AppModel.Instance.PlayerProfile.UpdateProfile(message.Player);
            AppModel.Instance.SetChanged();
            
            PokerApp.Instance.GameCreated -= OnGameCreated;
            PopUpController.Instance.CreateOverlayWindowWithModel<LobbyPlayNowSubMenu>(
                    GameFactory.CreateLobbyPlayNowSubMenuModel(GameFactory.CreateMatchSettings(message), true));
        }
    }
}
