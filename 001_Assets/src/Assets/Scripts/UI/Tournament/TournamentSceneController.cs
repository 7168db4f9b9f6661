/*
 * Sets up the tournament scene for the tournament type held by TournamentController and hands
 * control to the tournament states. The parameterless start fills a TournamentSceneModel and
 * instantiates the bracket controller for the type. It fills the prize, title, player count, color
 * and background from AppConfig, then picks the waiting or result state from the cached result
 * message. The start with arguments applies TournamentReconnectState instead. TournamentSceneView
 * holds the inspector references the states use, TournamentStrategy wraps each state change, and
 * regaining application focus disconnects the network peer.
 */
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.Triggers;
using PokerKO.UI.Components;
using PokerKO.UI.Tournament.Components;
using PokerKO.UI.Tournament.Components.TournamentTree;
using PokerKO.UI.Tournament.States;
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.UI;

namespace PokerKO.UI.Tournament
{
    [UISceneName("Tournament")]
    [WaitForAppReadyTrigger]
    public sealed class TournamentSceneController : UIPokerKOSceneController<TournamentStrategy>
    {
        /// <summary>
        /// Title sprite resource name; for GameType.RomeCasino it becomes
        /// TournamentTitleIconRomeCasino.
        /// </summary>
        private const string kTitleNameFormat = "TournamentTitleIcon{0}";

        [SerializeField] internal TournamentSceneView View;
        [SerializeField] internal TournamentSceneModel Model;

        /// <summary>
        /// Picks the bracket controller type for each tournament type: PyramidsCasino uses
        /// TournamentTreeController16 and the other four use TournamentTreeController8. A GameType
        /// missing here makes the indexer in OnStart throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<GameType, Type> _treeControllerTypeMap = new Dictionary<GameType, Type>
        {
            {GameType.RomeCasino, typeof(TournamentTreeController8)},
            {GameType.GoldenDragonCasino, typeof(TournamentTreeController8)},
            {GameType.ArabicaPalaceCasino, typeof(TournamentTreeController8)},
            {GameType.RedZarCasino, typeof(TournamentTreeController8)},
            {GameType.PyramidsCasino, typeof(TournamentTreeController16)},
        };

        protected override void OnStart()
        {
            base.OnStart();

            // Closes leftover popups before the scene builds its own.
            MonoSingleton<PopUpController>.Instance.CloseAllWindows();

            GameType tournamentType = MonoSingleton<TournamentController>.Instance.GameType;
            Debug.Log(string.Format("tournamentType={0}", tournamentType));

            Model = new TournamentSceneModel(tournamentType, AppModel.Instance.PlayerProfile);

            // The bracket controller is created at runtime and parented to the object named Canvas
            // with worldPositionStays false, so it keeps its prefab-local layout; the states reach
            // it through View.TournamentTreeController.
            View.TournamentTreeController =
                PrefabFactory.CreateInstance(_treeControllerTypeMap[tournamentType]) as TournamentTreeController;
            var canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            View.TournamentTreeController.transform.SetParent(canvas.transform, false);
            View.TournamentTreeController.Model = new TournamentTreeModel(tournamentType);

            View.PrizeCaption.text = AppConfig.TextsConfig.Config.TournamentSceneStrings.FirstPrize;
            // Prize and player count come from TournamentInfoByType, indexed by the same type as
            // the color map below.
            View.PrizeText.text = string.Format(AppConfig.StringsConfig.kTournamentPrizeFormat,
                UIService.FormatNumberByThousands(
                    AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[tournamentType].Prize));
            View.TitleImage.enabled = true;
            View.TitleImage.sprite = Resources.Load<Sprite>(string.Format(kTitleNameFormat, tournamentType));
            View.PlayerCount.text = string.Format(AppConfig.TextsConfig.Config.TournamentSceneStrings.PlayerCount,
                AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[tournamentType].PlayerCount);

            var color = (Color)AppConfig.ColorsConfig.TournamentColors[tournamentType];
            View.PalmTree.color = color;

            View.BackgroundImage.sprite = Resources
                .Load<Sprite>(string.Format(AppConfig.StringsConfig.kTournamentBackgroundNameFormat,
                    Model.GameType));

            // Hidden here; TournamentResultState shows it once the final has a winner.
            View.WinnerAvatarGameobject.SetActive(false);

            var resultMessage = MonoSingleton<TournamentController>.Instance.TournamentResultMessage;
            // A missing or unfinished result message means the waiting state is used; only a
            // finished result opens the result screen.
            if (resultMessage == null || !resultMessage.IsFinished)
            {
                Strategy.ApplyWaitForPlayersState();
            }
            else
            {
                Strategy.ApplyResultState();
            }
        }

        /// <summary>
        /// Closes popups, hides the winner avatar and applies TournamentReconnectState; this
        /// overload does not itself build the model or the tree controller.
        /// </summary>
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            MonoSingleton<PopUpController>.Instance.CloseAllWindows();
            View.WinnerAvatarGameobject.SetActive(false);
            Strategy.ApplyReconnectState();
        }

        /// <summary>
        /// Unity calls this on focus changes; regaining focus disconnects the peer, and losing
        /// focus does nothing.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                MonoSingleton<PokerApp>.Instance.Peer.Disconnect();
            }
        }
    }

    /// <summary>
    /// Immutable pair of tournament type and player profile, built in OnStart.
    /// </summary>
    [Serializable]
    public sealed class TournamentSceneModel
    {
        public readonly GameType GameType;
        public readonly PlayerProfile PlayerProfile;

        public TournamentSceneModel(GameType tournamentType, PlayerProfile playerProfile)
        {
            GameType = tournamentType;
            PlayerProfile = playerProfile;
        }
    }


    /// <summary>
    /// Inspector-assigned references shared by the tournament states; TournamentTreeController is
    /// instead assigned in TournamentSceneController.OnStart.
    /// </summary>
    public sealed class TournamentSceneView : MGComponent
    {
        [SerializeField] internal Text PrizeCaption;
        [SerializeField] internal Text PrizeText;
        [SerializeField] internal Image TitleImage;
        [SerializeField] internal Text PlayerCount;
        [SerializeField] internal ExtendedButton ResultsButton;
        [SerializeField] internal ExtendedButton BackButton;
        [SerializeField] internal Image PalmTree;
        [SerializeField] internal Image BackgroundImage;
        [SerializeField] internal GameObject ProgressPanel;
        [SerializeField] internal Slider ProgressSlider;
        [SerializeField] internal Text ProgressText;
        [SerializeField] internal ExtendedImage WinnerAvatarImage;
        [SerializeField] internal FacebookPictureComponent WinnerFacebookAvatar;
        [SerializeField] internal GameObject WinnerAvatarGameobject;

        public TournamentTreeController TournamentTreeController;
    }


    /// <summary>
    /// Each method applies one state on the controller's state machine; ApplyWaitForGameStartState
    /// passes its settings on, and WaitForGameStartState reads them as args[0].
    /// </summary>
    public sealed class TournamentStrategy : UIControllerStrategyTyped<TournamentSceneController>
    {
        public void ApplyReconnectState()
        {
            Controller.StateMachine.ApplyState<TournamentReconnectState>();
        }

        public void ApplyWaitForPlayersState()
        {
            Controller.StateMachine.ApplyState<WaitForPlayersState>();
        }

        public void ApplyWaitForGameStartState(MatchSettings matchSettings)
        {
            Controller.StateMachine.ApplyState<WaitForGameStartState>(matchSettings);
        }

        public void ApplyResultState()
        {
            Controller.StateMachine.ApplyState<TournamentResultState>();
        }
    }
}
