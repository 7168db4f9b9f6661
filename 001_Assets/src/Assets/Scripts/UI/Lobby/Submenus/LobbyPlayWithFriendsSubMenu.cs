/*
 * Lets the player pick Facebook friends from a filterable table and challenge them, sending in-app
 * game challenges to app friends and Facebook game requests to non-app friends. Opening the menu
 * or applying a model waits for the friend list to load, then hands the table model to the table.
 * Cells that scroll into view get their toggle wired and their checkmark worked out from the
 * shared model. Selection lives in the model as a select-all flag plus a list of ids that differ
 * from it, so it is not lost when cells are reused. The challenge button splits the selection into
 * online and non-app friends, opens the matching pop-up, sends challenges and removes challenged
 * friends from the data provider, and a later GameCreated event opens the play-now submenu.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook.Domain;
using PokerKO.Components.AmazonAnalytics;
using PokerKO.Components.FirebaseAnalytics;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.SendGameChallenge;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using System.Collections.Generic;
using System.Linq;
using PokerKO.UI.Lobby.Components;
using PokerKO.UI.Lobby.Components.ChallengeableFriendItem;
using PokerKO.UI.Lobby.Submenus.Commands;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using SyroLio.UI;

namespace PokerKO.UI.Lobby.Submenus
{
    public sealed class LobbyPlayWithFriendsSubMenu : PopUpWindowControllerWithModel<LobbyPlayWithFriendsSubMenuModel>
    {
        /// <summary>
        /// Alpha given to the select-all checkmark while select-all is off; when select-all is on
        /// the alpha is 1.
        /// </summary>
        const float kSelectAllCheckDisabledAlpha = 0.27f;

        [SerializeField] Text _caption;
        [SerializeField] Text _challengeText;
        [SerializeField] ExtendedButton _closeButton;
        [SerializeField] TextedButton _selectAllButton;
        [SerializeField] Image _selectAllCheckImage;
        [SerializeField] ExtendedButton _challengeButton;
        [SerializeField] InputField _searchInputField;
        [SerializeField] Table _table;

        /// <summary>
        /// Information pop-up opened by the challenge button, kept so that OnClosed can close it
        /// along with this menu.
        /// </summary>
        PopUpWindowController _informationWindow;

        protected override void OnStart()
        {
            base.OnStart();
            _closeButton.PointerClick.AddListener(Close);
            _selectAllButton.Button.PointerClick.AddListener(OnSelectAllButtonClicked);
            _challengeButton.PointerClick.AddListener(OnChallengeButtonClicked);
            // Removing before adding keeps at most one registration of this handler, because
            // OnPopUpStart and OnPopUpWindowModelApplied also add it.
            _searchInputField.onValueChanged.RemoveListener(OnSearchInputValueChanged);
            _searchInputField.onValueChanged.AddListener(OnSearchInputValueChanged);
            _searchInputField.onEndEdit.AddListener(OnSearchInputEditEnded);
            _table.CellsBecameVisible += ChallengeableFriendsTableCellsBecameVisible;
            _caption.text = AppConfig.TextsConfig.Config.PlayWithFriendsSubmenuStrings.Caption;
            _challengeText.text = AppConfig.TextsConfig.Config.PlayWithFriendsSubmenuStrings.Challenge;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // GameCreated is subscribed only while a challenge is pending, and unsubscribing here
            // keeps the event from reaching a released controller.
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            _closeButton.PointerClick.RemoveAllListeners();
            _selectAllButton.Button.PointerClick.RemoveAllListeners();
            _challengeButton.PointerClick.RemoveAllListeners();
            _searchInputField.onValueChanged.RemoveAllListeners();
            _searchInputField.onEndEdit.RemoveAllListeners();
            _table.CellsBecameVisible -= ChallengeableFriendsTableCellsBecameVisible;
        }

        protected override void OnPopUpStart(params object[] args)
        {
            base.OnPopUpStart(args);
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
            // Each opening starts with nothing selected: select-all is off and there are no
            // per-friend exceptions.
            PopUpWindowModel.SelectAllButtonSelectionState = false;
            PopUpWindowModel.ToggledIdsList.Clear();
            float alpha = PopUpWindowModel.SelectAllButtonSelectionState ? 1.0f : kSelectAllCheckDisabledAlpha;
            _selectAllCheckImage.color = new UnityEngine.Color(1.0f,1.0f,1.0f, alpha);
            _selectAllButton.Text.text = PopUpWindowModel.SelectAllButtonSelectionState ? AppConfig.TextsConfig.Config.FriendsSubmenuStrings.UnSelectAll : AppConfig.TextsConfig.Config.FriendsSubmenuStrings.SelectAll;
            // Setting InputField.text raises onValueChanged, so the handler is detached while the
            // placeholder is written; otherwise the placeholder text would be passed to
            // SetFilterSubString as a filter.
            _searchInputField.onValueChanged.RemoveListener(OnSearchInputValueChanged);
            _searchInputField.text = AppConfig.TextsConfig.Config.PlayWithFriendsSubmenuStrings.Search;
            _searchInputField.onValueChanged.AddListener(OnSearchInputValueChanged);
            // The table model is assigned only after the friend list has loaded, through
            // OnFriendListLoaded.
            var cmd = MonoCommand.ExecuteOn<WaitForFriendListLoadCommand>(gameObject, PopUpWindowModel.FacebookFriendList);
            cmd.AsyncToken.AddResponder(new Responder<StateCommand>(c => OnFriendListLoaded(PopUpWindowModel)));
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
            // Clearing the model and reloading empties the table while the menu is closed;
            // OnFriendListLoaded assigns the model again on the next opening.
            _table.Model = null;
            _table.ReloadTable();
            if (null != _informationWindow)
            {
                _informationWindow.Close();
            }
            foreach (var cell in _table.GetVisibleViewsList().Cast<ChallengeableFriendItemCell>())
            {
                cell.ToggleClicked -= OnChallengeableFriendCellToggleClicked;
            }
        }

        protected override void OnPopUpWindowModelChanged(LobbyPlayWithFriendsSubMenuModel model)
        {
        }

        protected override void OnPopUpWindowModelApplied(LobbyPlayWithFriendsSubMenuModel model)
        {
            base.OnPopUpWindowModelApplied(model);
            // A null model leaves the current view as it is.
            if (null == model)
            {
                return;
            }
            _searchInputField.onValueChanged.RemoveListener(OnSearchInputValueChanged);
            _searchInputField.text = AppConfig.TextsConfig.Config.PlayWithFriendsSubmenuStrings.Search;
            _searchInputField.onValueChanged.AddListener(OnSearchInputValueChanged);
            var cmd = MonoCommand.ExecuteOn<WaitForFriendListLoadCommand>(gameObject, model.FacebookFriendList);
            cmd.AsyncToken.AddResponder(new Responder<StateCommand>(c => OnFriendListLoaded(model)));
        }

        /// <summary>
        /// Cells here may be reused views, so their selection comes from the model, not from the
        /// cell. A cell is selected when exactly one of these is true: its id is in ToggledIdsList,
        /// or select-all is on. For example, with select-all on and id "a" in the list, "a" shows
        /// unselected, while an id missing from the list shows selected.
        /// </summary>
        void ChallengeableFriendsTableCellsBecameVisible(IEnumerable<TableCell> obj)
        {
            foreach (ChallengeableFriendItemCell cell in obj)
            {
                // Removing before adding keeps one subscription per cell even when the same cell
                // becomes visible again and again.
                cell.ToggleClicked -= OnChallengeableFriendCellToggleClicked;
                cell.ToggleClicked += OnChallengeableFriendCellToggleClicked;

                // Cells whose model has not loaded yet are left as they are.
                if (cell.CellModel.IsLoaded)
                {
                    var isSelected = PopUpWindowModel.ToggledIdsList.Contains(cell.CellModel.User.Id)
                        ? !PopUpWindowModel.SelectAllButtonSelectionState
                        : PopUpWindowModel.SelectAllButtonSelectionState;

                    cell.SetSelected(isSelected);
                }
            }
        }

        /// <summary>
        /// Keeps ToggledIdsList as the set of exceptions to select-all. A friend whose new state
        /// differs from the select-all flag is added, and one whose state matches it is removed.
        /// For example, with select-all off, checking friend "b" adds "b" and unchecking it removes
        /// "b" again.
        /// </summary>
        void OnChallengeableFriendCellToggleClicked(ChallengeableFriendItemCellModel model, bool isSelected)
        {
            if (isSelected != PopUpWindowModel.SelectAllButtonSelectionState)
            {
                PopUpWindowModel.ToggledIdsList.Add(model.User.Id);
            }
            else
            {
                PopUpWindowModel.ToggledIdsList.Remove(model.User.Id);
            }
        }

        void OnFriendListLoaded(LobbyPlayWithFriendsSubMenuModel model)
        {
            model.ChallengeableFriendItemDataProvider.UpdateTotalItemQuantity(model.FacebookFriendList);

            // The provider's item count is updated first, and the table model is assigned half a
            // second later.
            ExecuteAfterDelay(0.5f,
                () =>
                {
                    _table.Model = model.ChallengeableFriendTableModel;
                });
        }

        /// <summary>
        /// If editing ends with an empty field, the search placeholder is written back with the
        /// value-changed handler detached, so the filter stays empty instead of matching the
        /// placeholder text.
        /// </summary>
        void OnSearchInputEditEnded(string arg0)
        {
            _searchInputField.onValueChanged.RemoveListener(OnSearchInputValueChanged);
            if (string.IsNullOrEmpty(arg0))
            {
                _searchInputField.text = AppConfig.TextsConfig.Config.FriendsSubmenuStrings.Search;
            }
            _searchInputField.onValueChanged.AddListener(OnSearchInputValueChanged);
        }

        void OnSearchInputValueChanged(string value)
        {
            PopUpWindowModel.ChallengeableFriendItemDataProvider.SetFilterSubString(value);
        }

        void OnChallengeButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            // The provider gets both the exception ids and the select-all flag and turns them into
            // the list of challenged friend models.
            List<ChallengeableFriendItemCellModel> challengedModels = PopUpWindowModel.ChallengeableFriendItemDataProvider.GetToggledModels(
                PopUpWindowModel.ToggledIdsList, PopUpWindowModel.SelectAllButtonSelectionState);
            // The two filters are independent, so a selected friend who is neither online nor a
            // non-app friend lands in neither list.
            var onlineChallanges = challengedModels.Where(cf => cf.User.IsOnline).ToList();
            List<ChallengeableFriendItemCellModel> offlineChallanges = challengedModels.Where(cf => cf.User.IsNonAppFriend).ToList();
            // There are three outcomes. With nothing selected, a notice is shown. If any selected
            // friend is online, only online friends are challenged and removed from the list.
            // Otherwise an offline notice is shown and everyone selected is challenged.
            if (challengedModels.Count == 0)
            {
                _informationWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(
                    new InformationWindowControllerParams(AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingNobodyWindowCaption,
                        AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingNobodyWindowText, true));
            }
            else if (onlineChallanges.Count > 0)
            {
                // More than one online friend opens the multiple-players window; exactly one opens
                // a challenge window for that user.
                if (onlineChallanges.Count > 1)
                {
                    MonoSingleton<PopUpController>.Instance.CreatePopUp<ChallengingMultiplePlayersWindowController>();
                }
                else
                {
                    var user = onlineChallanges.First().User;
                    MonoSingleton<PopUpController>.Instance.CreateChallengeWindow(user, true);
                }
                SendChallenges(onlineChallanges);
                // Online friends are removed at once, while offline selections stay listed.
                PopUpWindowModel.ChallengeableFriendItemDataProvider.RemoveElements(onlineChallanges.Cast<TableCellModel>());
            }
            else
            {
                _informationWindow = MonoSingleton<PopUpController>.Instance.CreatePopUp<InformationWindowController>(
                    new InformationWindowControllerParams(AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultipleOfflineWindowCaption,
                        AppConfig.TextsConfig.Config.ChallengingWindowsStrings.ChallengingMultipleOfflineWindowText, true));

                // With no non-app friends selected, the selected app friends are removed
                // immediately, because SendChallenges sends no Facebook request for them.
                // Otherwise removal is left to OnChallengeSendingFinished.
                if (offlineChallanges.Count == 0)
                {
                    PopUpWindowModel.ChallengeableFriendItemDataProvider.RemoveElements(challengedModels.Where(u => !u.User.IsNonAppFriend).Cast<TableCellModel>());
                }
                SendChallenges(challengedModels);
            }
        }

        void OnSelectAllButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            PopUpWindowModel.SelectAllButtonSelectionState = !PopUpWindowModel.SelectAllButtonSelectionState;
            PopUpWindowModel.ToggledIdsList.Clear();
            foreach (var cell in _table.GetVisibleViewsList().Cast<ChallengeableFriendItemCell>())
            {
                cell.SetSelected(PopUpWindowModel.SelectAllButtonSelectionState);
            }
            float alpha = PopUpWindowModel.SelectAllButtonSelectionState ? 1.0f : kSelectAllCheckDisabledAlpha;
            _selectAllCheckImage.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, alpha);
            _selectAllButton.Text.text = PopUpWindowModel.SelectAllButtonSelectionState ? AppConfig.TextsConfig.Config.FriendsSubmenuStrings.UnSelectAll : AppConfig.TextsConfig.Config.FriendsSubmenuStrings.SelectAll;
        }

        void SendChallenges(List<ChallengeableFriendItemCellModel> challengedFriends)
        {
            // App friends get an in-app challenge; non-app friends are handled below through a
            // Facebook game request.
            SendGameChallenges(challengedFriends.Where(u => !u.User.IsNonAppFriend).Select(cf => cf.User));

            // Builds an array of FacebookID values from the app's non-app friend list, keeping
            // those that match the Id of a challenged non-app user.
            var facebookURLs = AppModel.Instance.FacebookFriendList.NonAppFriendList.Where(
                    f => challengedFriends.Select(cf => cf.User).Where(u => u.IsNonAppFriend).Any(
                        u => u.Id == f.FacebookID)).Select(u => u.FacebookID).ToArray();
            // When no non-app friend matches, there is no request, no blocker and no analytics
            // event.
            if (facebookURLs.Length == 0)
            {
                return;
            }
            // The blocker stays up until OnChallengeSendingFinished, which is called by both the
            // success and the failure responder.
            UIManager.ShowBlocker();
            MonoSingleton<FacebookController>.Instance.SendGameRequest(
                new GameRequestParams(AppConfig.FacebookConfig.kGameInviteTitle,
                AppConfig.FacebookConfig.kGameInviteText,
                string.Empty,
                facebookURLs))
                .AddResponder(new Responder<FacebookSendGameRequestCommand>(c => OnChallengeSendingFinished(c, challengedFriends),
                    c => OnChallengeSendingFinished(c, challengedFriends)));
            // Both analytics services record the number of recipients of the request.
            MonoSingleton<AmazonAnalyticsController>.Instance.FacebookInviteSent(facebookURLs.Length);
            MonoSingleton<FirebaseAnalyticsController>.Instance.FacebookInviteSent(facebookURLs.Length);
        }

        /// <summary>
        /// After a successful request every challenged friend is removed. After a failure only app
        /// friends are removed, since they already got their in-app challenge, and non-app friends
        /// stay listed.
        /// </summary>
        void OnChallengeSendingFinished(FacebookSendGameRequestCommand command, List<ChallengeableFriendItemCellModel> challengedFriends)
        {
            UIManager.HideBlocker();
            if (command.CommandResult)
            {
                PopUpWindowModel.ChallengeableFriendItemDataProvider.RemoveElements(challengedFriends.Cast<TableCellModel>());
            }
            else
            {
                PopUpWindowModel.ChallengeableFriendItemDataProvider.RemoveElements(
                    challengedFriends.Where(c => !c.User.IsNonAppFriend).Cast<TableCellModel>());
            }
        }

        void SendGameChallenges(IEnumerable<ChallengeableUser> targets)
        {
            // Removing before adding keeps a single GameCreated handler however many times
            // challenges are sent before a game is created.
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            MonoSingleton<PokerApp>.Instance.GameCreated += OnGameCreated;

            // Each target becomes a ChallengeData built from its Id.
            var challengersData = targets.Select(cd => new ChallengeData(cd.Id, 0)).ToArray();
            MonoSingleton<PokerApp>.Instance.SendGameChallenge(challengersData);
        }

        /// <summary>
        /// Unsubscribes after the first GameCreated event, so later games do not reopen this flow.
        /// The player profile is refreshed from the message before the play-now submenu opens with
        /// match settings built from it.
        /// </summary>
        void OnGameCreated(PokerKO.Net.Messages.GameCreatedMessage message)
        {
            AppModel.Instance.PlayerProfile.UpdateProfile(message.Player);
            AppModel.Instance.SetChanged();
            MonoSingleton<PokerApp>.Instance.GameCreated -= OnGameCreated;
            MonoSingleton<PopUpController>.Instance.CreatePopUpWithModel<LobbyPlayNowSubMenu>(PokerKO.UI.Game.GameFactory.CreateLobbyPlayNowSubMenuModel(
                PokerKO.UI.Game.GameFactory.CreateMatchSettings(message), true));
        }
    }
}
