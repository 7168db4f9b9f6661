namespace PokerKO.Configs
{
    using PokerKO.Domain;
    using SyroLio.Core;
    using SyroLio.Data;
    using SyroLio.Data.Serialization;

    // The files that keep the configs the server sends at login (AppConfig holds them; LoginCommand saves them,
    // AppInitializeState loads them). Config stays null until the server has sent it once.

    public sealed class DailyBonusConfigFile : Config<DailyBonusConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        /// <summary>
        /// The name given to the base for this config's file; every FILE_NAME in this file has to
        /// stay distinct.
        /// </summary>
        public const string FILE_NAME = "DailyBonusConfig";

        /// <summary>
        /// Null until the first server copy has been saved or loaded.
        /// </summary>
        public DailyBonusConfig Config;

        public DailyBonusConfigFile() : base(FILE_NAME)
        {
        }
    }

    public sealed class HourlyBonusConfigFile : Config<HourlyBonusConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        public const string FILE_NAME = "HourlyBonusConfig";

        public HourlyBonusConfig Config;

        public HourlyBonusConfigFile() : base(FILE_NAME)
        {
        }
    }

    public sealed class ExperienceConfigFile : Config<ExperienceConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        public const string FILE_NAME = "ExperienceConfig";

        // from this rank on a hand is a high (nice) hand: its experience flies to the player, its rank glows
        public const HandRankType kFirstHighRankHandType = HandRankType.ThreeOfKind;

        public ExperienceConfig Config;

        public ExperienceConfigFile() : base(FILE_NAME)
        {
        }

        /// <summary>
        /// Instance access to the constant, so callers that hold the config file need no static
        /// reference.
        /// </summary>
        public HandRankType FirstHighRankHandType
        {
            get { return kFirstHighRankHandType; }
        }
    }

    public sealed class TournamentInfoConfigFile : Config<TournamentInfoConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        public const string FILE_NAME = "TournamentConfig";

        public TournamentInfoConfig Config;

        public TournamentInfoConfigFile() : base(FILE_NAME)
        {
        }
    }

    public sealed class StakesConfigFile : Config<StakesConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        public const string FILE_NAME = "StakesConfig";

        public StakesConfig Config;

        public StakesConfigFile() : base(FILE_NAME)
        {
        }
    }

    public sealed class TextsConfigFile : Config<TextsConfigFile, JSonSerializationPolicy, UnityPathResolver, StorageType>
    {
        /// <summary>
        /// Shares its name with TextsConfig.FILE_NAME, so both always name the same file.
        /// </summary>
        public const string FILE_NAME = TextsConfig.FILE_NAME;

        public TextsConfig Config;

        public TextsConfigFile() : base(FILE_NAME)
        {
        }
    }
}
