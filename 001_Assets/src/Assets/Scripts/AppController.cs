namespace PokerKO
{
    using System;
    using System.Collections.Generic;
    using PokerKO.Commands;
    using PokerKO.Domain;
    using PokerKO.States;
    using PokerKO.UI.Lobby.Components.HourlyBonus;
    using SyroLio.Core;
    using UnityEngine;

    // The application: its model, its state machine (AppInitializeState -> AppLoginState -> AppReadyState,
    // AppOutdatedVersionState, AppDisconnectedState) and the login to the server.
    public sealed class AppController : MonoSingleton<AppController>, IStateMachineContainer, IObserver
    {
        // the game server on this machine, used while the model names no other
        public const string kDefaultServerUrl = "localhost:5055";

        /// <summary>
        /// The state machine is created in the constructor with this controller as its container,
        /// so it exists before OnStart applies the first state.
        /// </summary>
        public readonly StateMachine StateMachine;

        private AppModel _model;
        private LoginCommand _loginCommand;

        public AppController()
        {
            StateMachine = new StateMachine(this);
        }

        // Raised when the application has initialized and again each time it has logged in.
        public event Action Ready;

        /// <summary>
        /// The model is created once, on first read. The immediate save persists a freshly
        /// generated PlayerID, so the same id is sent on later launches. Observers are added only
        /// here, since _model is never null afterwards.
        /// </summary>
        public AppModel Model
        {
            get
            {
                if (null == _model)
                {
                    // set before saving: saving reads AppModel.Instance (GameSettings.IsLoggedIn)
                    _model = LoadModel();
                    _model.Save();
                    _model.AddObserver(this);
                    _model.GameSettings.AddObserver(this);
                }
                return _model;
            }
        }

        // Initialized: scenes may start.
        public bool IsReady { get; private set; }

        // Logged in to the server since the last (re)connection.
        public bool IsLoggedIn { get; internal set; }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        public void Next(StateCommand previousState)
        {
        }

        public void ApplyLoginState()
        {
            IsLoggedIn = false;
            if (!Model.ConfigsLoaded)
            {
                // no saved configs: make the server's config version differ, so LoginCommand takes its configs
                Model.ServerConfigVersion = -1;
            }
            StateMachine.ApplyState<AppLoginState>();
        }

        public void ApplyOutdatedVersionState()
        {
            IsLoggedIn = false;
            StateMachine.ApplyState<AppOutdatedVersionState>();
        }

        // Connects and logs in (retrying until the server answers); the token reports when it is done.
        public AsyncToken<StateCommand> Login()
        {
            // Only one login runs at a time: a running one is terminated before a new one starts.
            if (null != _loginCommand && _loginCommand.IsRunning)
            {
                _loginCommand.Terminate();
            }

            _loginCommand = StateMachine.Execute<LoginCommand>();
            // Every login started here marks the application logged in, saves the model and raises
            // Ready when it finishes.
            _loginCommand.AsyncToken.AddResponder(new Responder<StateCommand>(OnLoginFinished));
            return _loginCommand.AsyncToken;
        }

        internal void SetInitialized()
        {
            IsReady = true;
            Ready.SafeInvoke();
        }

        // AppModel.SetChanged keeps the model, and so does GameSettings.SetChanged (the settings window's toggles)
        public void OnObservableChanged(Observable observable)
        {
            // References are compared. The settings object observed is the one present when the
            // model was first read.
            if (observable == _model || observable == _model.GameSettings)
            {
                _model.Save();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            StateMachine.ApplyState<AppInitializeState>();
        }

        private void OnLoginFinished(StateCommand command)
        {
            // IsLoggedIn is set before Ready, so listeners see it as true. The save keeps
            // ConfigsLoaded and ServerConfigVersion, which LoginCommand has just set.
            IsLoggedIn = true;
            Model.Save();
            Ready.SafeInvoke();
        }

        // The saved model, or a new player's; parts a saved model lacks are created.
        private static AppModel LoadModel()
        {
            // With no saved model, a new one is made. The steps below fill every part it lacks.
            var model = AppModel.Load(StorageType.Documents, AppModel.FILE_NAME) ?? new AppModel();
            if (string.IsNullOrEmpty(model.PlayerID))
            {
                model.PlayerID = Guid.NewGuid().ToString();
            }
            if (string.IsNullOrEmpty(model.ServerUrl))
            {
                model.ServerUrl = kDefaultServerUrl;
            }
            model.PlayerProfile = model.PlayerProfile ?? new PlayerProfile();
            model.HourlyBonusData = model.HourlyBonusData ?? new HourlyBonusData();
            model.InboxCounter = model.InboxCounter ?? new InboxCounter();
            model.IncomingChallenges = model.IncomingChallenges ?? new IncomingChallenges();
            // Sound defaults to on only for new settings; saved settings keep their own value.
            model.GameSettings = model.GameSettings ?? new GameSettings { SoundOn = true };
            model.OnlineUsers = model.OnlineUsers ?? new OnlineList();
            model.FacebookFriendList = model.FacebookFriendList ?? new FacebookFriendList();
            model.PendingLevelUps = model.PendingLevelUps ?? new Queue<int>();
            model.AdjustAnalyticsData = model.AdjustAnalyticsData ?? new AdjustAnalyticsData();
            return model;
        }
    }
}
