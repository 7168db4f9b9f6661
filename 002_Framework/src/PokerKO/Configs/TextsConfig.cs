/*
 * Holds the client's display text as one serializable object. Each public member carries a Field
 * number and starts with a built-in English default, so a new instance already holds the full
 * text. Nested *Strings objects group the text per screen or window. The dictionaries map domain
 * enums (hand rank types, chat phrases, game types) to their labels or text records.
 */
using PokerKO.Domain;
using PokerKO.Net.Messages.Chat;
using System.Collections.Generic;

namespace PokerKO.Configs
{
    public sealed class TextsConfig : TransferObject
    {
        /// <summary>
        /// Being const, it belongs to the type rather than to instances and has no Field number.
        /// </summary>
        public const string FILE_NAME = "TextsConfig";

        /// <summary>
        /// Field numbers are independent of declaration order: 0 to 22 follow the order here, 27 is
        /// declared before 23 to 26, and 28 comes last. The numbers in use run from 0 to 28 without
        /// gaps.
        /// </summary>
        [Field(0)]
        public ConnectionWindowStrings ConnectionWindowStrings = new ConnectionWindowStrings();

        [Field(1)]
        public LobbySceneStrings LobbySceneStrings = new LobbySceneStrings();

        [Field(2)]
        public TournamentSceneStrings TournamentSceneStrings = new TournamentSceneStrings();

        [Field(3)]
        public RateUsStrings RateUsStrings = new RateUsStrings();

        [Field(4)]
        public ProfileStrings ProfileStrings = new ProfileStrings();

        [Field(5)]
        public AvatarSelectionStrings AvatarSelectionStrings = new AvatarSelectionStrings();

        [Field(6)]
        public InboxStrings InboxStrings = new InboxStrings();

        [Field(7)]
        public RingSelectionStrings RingSelectionStrings = new RingSelectionStrings();

        [Field(8)]
        public StoreStrings StoreStrings = new StoreStrings();

        [Field(9)]
        public TournamentInfoStrings TournamentInfoStrings = new TournamentInfoStrings();

        [Field(10)]
        public FriendsSubmenuStrings FriendsSubmenuStrings = new FriendsSubmenuStrings();

        [Field(11)]
        public PlayWithFriendsSubmenuStrings PlayWithFriendsSubmenuStrings = new PlayWithFriendsSubmenuStrings();

        [Field(12)]
        public ChallengingWindowsStrings ChallengingWindowsStrings = new ChallengingWindowsStrings();

        [Field(13)]
        public LevelUpStrings LevelUpStrings = new LevelUpStrings();

        [Field(14)]
        public GameResultStrings GameResultStrings = new GameResultStrings();

        [Field(15)]
        public TournamentResultStrings TournamentResultStrings = new TournamentResultStrings();

        [Field(16)]
        public HandRanksSubmenuStrings HandRanksSubmenuStrings = new HandRanksSubmenuStrings();

        [Field(17)]
        public QuickPlayStrings QuickPlayStrings = new QuickPlayStrings();

        [Field(18)]
        public SettingsStrings SettingsStrings = new SettingsStrings();

        [Field(19)]
        public GameSceneStrings GameSceneStrings = new GameSceneStrings();

        [Field(20)]
        public DailyBonusStrings DailyBonusStrings = new DailyBonusStrings();

        [Field(21)]
        public FacebookConnectStrings FacebookConnectStrings = new FacebookConnectStrings();

	    [Field(22)]
	    public TutorialStrings TutorialStrings = new TutorialStrings();

        /// <summary>
        /// The property is named OutdatedVersionWindow, without the Strings suffix its type
        /// carries, so code that reaches it must use that name.
        /// </summary>
        [Field(27)]
        public OutdatedVersionWindowStrings OutdatedVersionWindow = new OutdatedVersionWindowStrings();

        /// <summary>
        /// Has an entry for every HandRankType value that HandRank.CompareTo switches on, so any
        /// rank HandRank assigns has a name here.
        /// </summary>
        [Field(23)]
		public Dictionary<HandRankType, string> RankNameMap = new Dictionary<HandRankType, string>
		{
			{ HandRankType.HighCard, "HIGH CARD" },
			{ HandRankType.OnePair, "ONE PAIR" },
			{ HandRankType.TwoPairs, "TWO PAIRS" },
			{ HandRankType.ThreeOfKind, "THREE OF A KIND" },
			{ HandRankType.Straight, "STRAIGHT" },
			{ HandRankType.Flush, "FLUSH" },
			{ HandRankType.FullHouse, "FULL HOUSE" },
			{ HandRankType.FourOfKind, "FOUR OF A KIND" },
			{ HandRankType.StraightFlush, "STRAIGHT FLUSH" },
			{ HandRankType.RoyalFlush, "ROYAL FLUSH" }
		};

		/// <summary>
		/// The StraightFlush and RoyalFlush texts split on an ace top card, in line with
		/// SetStraightRank choosing RoyalFlush when Ace and King are both present.
		/// </summary>
		[Field(24)]
		public Dictionary<HandRankType, string> RankDescriptionMap = new Dictionary<HandRankType, string>
		{
			{ HandRankType.HighCard, "The highest card in hand" },
			{ HandRankType.OnePair, "Two cards of equal rank" },
			{ HandRankType.TwoPairs, "Two pairs" },
			{ HandRankType.ThreeOfKind, "Three cards of equal rank" },
			{ HandRankType.Straight, "Five cards of mixed suits in sequence" },
			{ HandRankType.Flush, "Five cards of the same suit" },
			{ HandRankType.FullHouse, "Three cards of one rank and two cards of another rank" },
			{ HandRankType.FourOfKind, "Four cards of the same rank" },
			{ HandRankType.StraightFlush, "Five cards of the same suit in sequence with non-ace top card" },
			{ HandRankType.RoyalFlush, "Five cards of the same suit in sequence with ace top card" }
		};

        /// <summary>
        /// Covers eight ChatPhraseType values. Dictionary's indexer throws KeyNotFoundException for
        /// a missing key, so a phrase added to the enum needs an entry here before anything looks
        /// it up with the indexer.
        /// </summary>
        [Field(25)]
        public Dictionary<ChatPhraseType, string> ChatPhraseMap = new Dictionary<ChatPhraseType, string>
        {
            {ChatPhraseType.NiceHand,                           "Nice Hand!"},
            {ChatPhraseType.GotLucky,                           "Got Lucky!"},
            {ChatPhraseType.WellPlayed,                         "Well Played!"},
            {ChatPhraseType.Thanks,                             "Thanks!"},
            {ChatPhraseType.Sorry,                              "Sorry!"},
            {ChatPhraseType.GoodLuck,                           "Good Luck!"},
            {ChatPhraseType.GoodGame,                           "Good Game!"},
			{ChatPhraseType.SoClose,                            "So Close!"}
        };

        /// <summary>
        /// Keyed by the same five casino GameType values as
        /// TournamentInfoConfig.TournamentInfoByType. Each record takes a name, two further strings
        /// and a map from integer keys 1 to 5 to names.
        /// </summary>
        [Field(26)]
        public Dictionary<GameType, TournamentTextInfo> TournamentTextInfo = new Dictionary<GameType, TournamentTextInfo>
        {
            {GameType.RomeCasino,                               new TournamentTextInfo("Colosseum", "ADDITIONAL INFO", "LAST ROW CLOSED", new Dictionary<int, string> { {1, "Pantheon"}, {2, "Warrior"}, {3, "Gladiator"}, {4, "Caesars"}, {5, "Empire"}})},
            {GameType.GoldenDragonCasino,                       new TournamentTextInfo("Golden Dragon", "ADDITIONAL INFO", "4TH ROW CLOSED", new Dictionary<int, string> { {1, "Zen"}, {2, "Dojo"}, {3, "Samurai"}, {4, "Charm"}, {5, "Golden Dragon"}})},
            {GameType.ArabicaPalaceCasino,                      new TournamentTextInfo("The Arabica Palace", "ADDITIONAL INFO", "4TH ROW CLOSED", new Dictionary<int, string> { {1, "Aladin"}, {2, "Star"}, {3, "Mystery"}, {4, "Palace"}, {5, "Emerald"}})},
            {GameType.RedZarCasino,                             new TournamentTextInfo("Red Zar", "ADDITIONAL INFO", "LAST TWO ROWS CLOSED", new Dictionary<int, string> { {1, "Tsar"}, {2, "Kremlin"}, {3, "Red Star"}, {4, "Firebird"}, {5, "Russian"}})},
            {GameType.PyramidsCasino,                           new TournamentTextInfo("The Pyramids", "ADDITIONAL INFO", "LAST TWO ROWS CLOSED", new Dictionary<int, string> { {1, "Sphinx"}, {2, "Scarab"}, {3, "Priest"}, {4, "Horus"}, {5, "Pharaoh"}})}
        };

        /// <summary>
        /// Like OutdatedVersionWindow, this member drops the Strings suffix of its type.
        /// </summary>
        [Field(28)]
        public GameConnectionLostWindowStrings GameConnectionLostWindow = new GameConnectionLostWindowStrings();
	}
}
