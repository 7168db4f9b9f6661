/*
 * Shows a popup describing one tournament type to the player. When a model is set, it plays that
 * tournament's intro sound and asks the server for the leaderboard. It then fills the header, ring
 * panel, buy-in, prize, title, accent colours and background from config keyed by the game type.
 * The leaderboard reply becomes a data provider, and the table is filled half a second later. The
 * play button opens the store instead of joining when chips fall short, and closing the store
 * credits any pending chips to the shown profile. OnStart adds the listeners and
 * OnReleaseResources removes them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.UI.Components;
using PokerKO.UI.Components.Table;
using PokerKO.UI.Lobby.Components.TournamentTopPlayerItem;
using PokerKO.UI.Submenus;
using PokerKO.UI.Tournament.Components;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Lobby.Submenus.TournamentSubMenu
{
    public sealed class LobbyTournamentSubMenu : PopUpWindowControllerWithModel<LobbyTournamentSubMenuModel>
    {
        [SerializeField]
        private TopInfoController _topInfoController;

        [SerializeField]
        private InfoPanelController _infoPanelController;

        [SerializeField]
        private RingsPanelController _ringsPanelController;

        [SerializeField]
        private Table _table;

        [SerializeField]
        private Text _buyIn;

        [SerializeField]
        private Text _prizeCaption;

        [SerializeField]
        private Text _prize;

        [SerializeField]
        private Text _title;

        [SerializeField]
        private Text _topPlayerCaption;

        [SerializeField]
        private Image _infoLine;

        [SerializeField]
        private Image _titleUnderline;

        [SerializeField]
        private Image _topPlayerLine;

        [SerializeField]
        private Image _background;

        [SerializeField]
        private ExtendedButton _settingsButton;

        [SerializeField]
        private TextedButton _playButton;

        [SerializeField]
        private ExtendedButton _closeButton;

        /// <summary>
        /// Store window opened from this popup, kept so its Closed handler can be detached in
        /// OnReleaseResources; it stays null until the store has been opened once.
        /// </summary>
        private LobbyStoreSubMenu _storeSubmenu;

        /// <summary>
        /// Handle of the intro sound, kept so OnClosed can release it; it is null until a model has
        /// been set.
        /// </summary>
        private SFXToken _introSoundToken;

        /// <summary>
        /// OnPopUpWindowModelChanged uses the indexer on this map, so a game type with no entry
        /// here throws KeyNotFoundException before anything else is shown.
        /// </summary>
        private Dictionary<GameType, SoundEffect> _effectTypeByTournamentType = new Dictionary<GameType, SoundEffect>
        {
            { GameType.RomeCasino, SoundEffect.RomeCasinoInfo },
            { GameType.GoldenDragonCasino, SoundEffect.GoldenDragonCasinoInfo },
            { GameType.ArabicaPalaceCasino, SoundEffect.ArabicaPalaceCasinoInfo },
            { GameType.RedZarCasino, SoundEffect.RedZarCasinoInfo },
            { GameType.PyramidsCasino, SoundEffect.PyramidsCasinoInfo }
        };

        protected override void OnStart()
        {
            base.OnStart();

            // Each subscription made here has a matching removal in OnReleaseResources.
            _closeButton.PointerClick.AddListener(Close);
            _settingsButton.PointerClick.AddListener(OnSettingsSubMenuSelected);
            _playButton.Button.PointerClick.AddListener(OnPlayButtonClicked);
            _topInfoController.StoreButtonClicked += OnStoreSubMenuSelected;

            // These captions do not depend on the tournament, so they are set once; the
            // per-tournament text is set on each model change.
            _prizeCaption.text = AppConfig.TextsConfig.Config.TournamentInfoStrings.FirstPrize;
            _topPlayerCaption.text = AppConfig.TextsConfig.Config.TournamentInfoStrings.TopPlayers;
            _playButton.Text.text = AppConfig.TextsConfig.Config.TournamentInfoStrings.PlayButton;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _closeButton.PointerClick.RemoveAllListeners();
            _settingsButton.PointerClick.RemoveAllListeners();
            _playButton.Button.PointerClick.RemoveAllListeners();
            _topInfoController.StoreButtonClicked -= OnStoreSubMenuSelected;

            if (null != _storeSubmenu)
            {
                _storeSubmenu.Closed -= OnStoreClosed;
            }
        }

        protected override void OnPopUpStart(object[] args)
        {
            base.OnPopUpStart(args);

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);
        }

        protected override void OnClosed()
        {
            base.OnClosed();
            
            if (null != _introSoundToken)
            {
                _introSoundToken.Release();
            }

            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.WindowOpenClosed);

            // Empties the leaderboard table; it is filled again only by the server request sent on
            // the next model change.
            _table.Model = null;
            _table.ReloadTable(null);
        }

        protected override void OnPopUpWindowModelChanged(LobbyTournamentSubMenuModel model)
        {
            // The token is replaced on every model change, and only the latest one is released in
            // OnClosed.
            _introSoundToken = MonoSingleton<SoundManager>.Instance.PlayEffect(_effectTypeByTournamentType[model.GameType]);
            
            // The request is sent before the view is filled; the reply arrives later and reads
            // PopUpWindowModel.GameType at that time.
            LoadTournamentLeaderboard();
            
            _topInfoController.Model = model.PlayerProfile;
            _infoPanelController.SetTournamentType(model.GameType);
            
            // First throws InvalidOperationException if the profile has no stats entry for this
            // game type, so every shown type needs one.
            TournamentRing currTournamentStats = model.PlayerProfile.TournamentStats
                .First(ts => ts.Type == model.GameType);
            
            _ringsPanelController.Model = currTournamentStats;
            
            // Buy-in and prize both come from the tournament info entry for this game type, but
            // each is formatted by a different UIService helper.
            _buyIn.text = string.Format(AppConfig.TextsConfig.Config.TournamentInfoStrings.BuyIn,
                                        UIService.FormatNumberWithThousandSeperator(AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.GameType].BuyIn));
            _prize.text = string.Format(AppConfig.StringsConfig.kTournamentPrizeFormat,
                                        UIService.FormatNumberByThousands(AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[model.GameType].Prize));
            _title.text = string.Format(AppConfig.TextsConfig.Config.TournamentInfoStrings.Caption,
                                        AppConfig.TextsConfig.Config.TournamentTextInfo[model.GameType].Name.ToUpper());
            
            Color tournamentColor = AppConfig.ColorsConfig.TournamentColors[model.GameType];
            
            _titleUnderline.color = tournamentColor;
            _infoLine.color = tournamentColor;
            _topPlayerLine.color = tournamentColor;
            // The sprite name is built by formatting the enum value into the configured name
            // format, and the sprite is loaded from Resources.
            _background.sprite = Resources.Load<Sprite>(string.Format(AppConfig.StringsConfig.kTournamentBackgroundNameFormat,
                                                                model.GameType));
        }

        private void LoadTournamentLeaderboard()
        {
            // The same handler is given for both responder callbacks, so OnLeaderboardLoaded must
            // check for success itself.
            MonoSingleton<PokerApp>.Instance
                .Execute(OperationCode.GetLeaderboard, new GetLeaderboardMessage(PopUpWindowModel.GameType))
                .AddResponder(new Responder<PokerRemoteCommand>(OnLeaderboardLoaded,
                                                                OnLeaderboardLoaded));
        }

        private void OnLeaderboardLoaded(PokerRemoteCommand command)
        {
            // On a failed request the table keeps whatever it showed before.
            if (!command.FinishedWithSuccess)
            {
                return;
            }

            VirtualLocalDataProvider dataProvider =
                UIService.CreateTournamentTopPlayerItemDataProvider(command.ResponseMessage as GetLeaderboardResponseMessage, PopUpWindowModel.GameType);

            // The provider is built at once, and only the assignment to the table waits 0.5
            // seconds.
            ExecuteAfterDelay(0.5f, () =>
            {
                _table.Model = new TableModel(dataProvider,
                                              1,
                                              typeof(TournamentTopPlayerItemCompositeCell));
            });
        }

        private void OnStoreSubMenuSelected()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            // Each call opens a new store overlay on this canvas and replaces the stored
            // reference.
            _storeSubmenu = MonoSingleton<PopUpController>.Instance.CreateSubOverlayWindow<LobbyStoreSubMenu>(ThisCanvas, new object[0]);
            _storeSubmenu.Closed += OnStoreClosed;
        }

        private void OnStoreClosed(PopUpWindowController popupWindow)
        {
            // The handler detaches itself, so each store window credits chips at most once.
            popupWindow.Closed -= OnStoreClosed;

            // Example: with 5000 pending chips, ConsumeChips(5000) is called on the shown profile
            // and the wallet animates 5000. The value is then reset to 0 before SetChanged
            // notifies observers, so a later store close does not apply the same chips again.
            if (AppModel.Instance.PendingChips > 0)
            {
                PopUpWindowModel.PlayerProfile.ConsumeChips(AppModel.Instance.PendingChips);

                _topInfoController.WalletBalanceIncreaseAnimation(AppModel.Instance.PendingChips,
                                                                  AppConfig.GameConfig.PendingChipsAnimationDuration);
                AppModel.Instance.PendingChips = 0;

                AppModel.Instance.SetChanged();

                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.HourlyBonusCollectInProgress);
            }
        }

        private void OnSettingsSubMenuSelected()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);
            MonoSingleton<PopUpController>.Instance.CreateSettingsWindow(ThisCanvas, true, true);
        }

        private void OnPlayButtonClicked()
        {
            MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.ButtonTap, true);

            // The check is strictly less than: with 1000 chips and a 1000 buy-in the player joins,
            // but with 999 the store opens instead.
            if (PopUpWindowModel.PlayerProfile.Stats.Chips < AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[PopUpWindowModel.GameType].BuyIn)
            {
                OnStoreSubMenuSelected();
                return;
            }
            
            MonoSingleton<TournamentController>.Instance.JoinTournament(PopUpWindowModel.GameType);
        }
    }
}
