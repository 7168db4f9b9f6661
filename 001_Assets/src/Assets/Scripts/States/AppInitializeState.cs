using PokerKO.Configs;
using PokerKO.Net.RemotePushNotifications.Commands;
using SyroLio.Core;

namespace PokerKO.States
{
    // The application's first state: loads the configs saved at the last login and the sound settings, registers
    // for push notifications (a token that comes goes with the login), then reports the application ready.
    // The login follows (ApplyLoginState, asked by the scene).
    public sealed class AppInitializeState : AppState
    {
        public AppInitializeState()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // Nobody is logged in until the login state runs.
            Controller.IsLoggedIn = false;
            // Configs load before SetInitialized, so the login that follows knows whether it must
            // fetch them.
            LoadConfigs();
            // Only the effects setting is applied here. Music keeps its default of on.
            MonoSingleton<SoundManager>.Instance.IsSoundEffectEnabled = Controller.Model.GameSettings.SoundOn;
            MonoCommand.Execute<RegisterForPushNotificationsCommand>();

            Controller.SetInitialized();
        }

        private void LoadConfigs()
        {
            // Each missing file falls back to an empty instance, so the AppConfig fields are never
            // null, though their Config may be.
            AppConfig.DailyBonusConfig = DailyBonusConfigFile.Load(StorageType.Documents, DailyBonusConfigFile.FILE_NAME) ?? new DailyBonusConfigFile();
            AppConfig.HourlyBonusConfig = HourlyBonusConfigFile.Load(StorageType.Documents, HourlyBonusConfigFile.FILE_NAME) ?? new HourlyBonusConfigFile();
            AppConfig.ExperienceConfig = ExperienceConfigFile.Load(StorageType.Documents, ExperienceConfigFile.FILE_NAME) ?? new ExperienceConfigFile();
            AppConfig.TournamentInfoConfig = TournamentInfoConfigFile.Load(StorageType.Documents, TournamentInfoConfigFile.FILE_NAME) ?? new TournamentInfoConfigFile();
            AppConfig.StakesConfig = StakesConfigFile.Load(StorageType.Documents, StakesConfigFile.FILE_NAME) ?? new StakesConfigFile();
            AppConfig.TextsConfig = TextsConfigFile.Load(StorageType.Documents, TextsConfigFile.FILE_NAME) ?? new TextsConfigFile();

            // a missing config makes the next login take all of them from the server
            if (null == AppConfig.DailyBonusConfig.Config || null == AppConfig.HourlyBonusConfig.Config ||
                null == AppConfig.ExperienceConfig.Config || null == AppConfig.TournamentInfoConfig.Config ||
                null == AppConfig.StakesConfig.Config || null == AppConfig.TextsConfig.Config)
            {
                Controller.Model.ConfigsLoaded = false;
            }
        }
    }
}
