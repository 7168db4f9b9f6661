/*
 * Holds the client's constants in nested static classes grouped by topic: game rules and timings,
 * tournaments, colours, sprite and text formats, and Facebook story texts. Beside them are six
 * mutable config-file fields that start as empty files and are later swapped for loaded ones. The
 * static initializers build the hand-rank colour tables in textual order, so those tables depend
 * on kZeroAlpha being declared above them.
 */
namespace PokerKO
{
    using System;
    using System.Collections.Generic;
    using PokerKO.Configs;
    using PokerKO.Domain;
    using PokerKO.UI.Components.TournamentIcons;
    using UnityEngine;

    // The client's settings: fixed constants, and the configs the server sends at login (kept in their files).
    public static class AppConfig
    {
        /// <summary>
        /// A const, so assemblies that use it hold the value as it was when they were compiled.
        /// </summary>
        public const string ClienVersion = "3.1.3";

        #region Server-sent configs (loaded at start, replaced by LoginCommand)
        /// <summary>
        /// Public and not readonly so the whole file can be replaced; a reference kept elsewhere
        /// still points at the old file, so read through the field each time.
        /// </summary>
        public static DailyBonusConfigFile DailyBonusConfig = new DailyBonusConfigFile();
        public static HourlyBonusConfigFile HourlyBonusConfig = new HourlyBonusConfigFile();
        public static ExperienceConfigFile ExperienceConfig = new ExperienceConfigFile();
        public static TournamentInfoConfigFile TournamentInfoConfig = new TournamentInfoConfigFile();
        public static StakesConfigFile StakesConfig = new StakesConfigFile();
        public static TextsConfigFile TextsConfig = new TextsConfigFile();
        #endregion

        public static class GameConfig
        {
            /// <summary>
            /// Each player has five hands of up to five cards, and 13 is the number of ranks in one
            /// suit.
            /// </summary>
            public const int MaxHands = 5;
            public const int MaxCardsInHand = 5;
            public const int MaxCardsOfSameSuit = 13;
            // one card per hand for each of the two players
            public const int InitialCardAmount = MaxHands * 2;
            // hands to win out of MaxHands
            public const int MinimalVictoryScore = 3;

            /// <summary>
            /// Bet modifier values meaning a fold (-1) and a check (0).
            /// </summary>
            public const int FoldBetModifier = -1;
            public const int CheckBetModifier = 0;

            // seconds
            public const int MaxTurnDuration = 20;
            /// <summary>
            /// A tutorial turn lasts 60 seconds, three times the normal 20.
            /// </summary>
            public const int MaxTutorialTurnDuration = 60;
            public const float LastCardInRowAutoTurnTime = 2f;
            /// <summary>
            /// The receiving side's window is 25 s against the sender's 30 s, so it closes five
            /// seconds earlier.
            /// </summary>
            public const float ChallengeSendingWaitTime = 30f;
            public const float ChallengeReceingWaitTime = 25f;
            public const float PendingChipsAnimationDuration = 1.5f;

            public const int ChipsForFacebookQuantity = 5000;
            public const int MaxFriendsOnlineNotifications = 3;
            public const int RateUsLevel = 5;
            // width / height above which the screen counts as wide
            public const float WideScreenRatio = 1.7f;
            /// <summary>
            /// Maximum length of a player name, in characters.
            /// </summary>
            public const int kNameCharacterLimit = 15;
        }

        public static class TournamentConfig
        {
            /// <summary>
            /// Levels a tournament ring can reach.
            /// </summary>
            public const int RingLevelsQuantity = 5;
            // seconds
            public const int TimeForSearchingParticipants = 60;
            public const int WaitTimeForMatchResult = 30;

            /// <summary>
            /// Holds Types, not instances. Only the five tournament casinos are keys; indexing with
            /// any other GameType throws KeyNotFoundException, so use TryGetValue where the type
            /// may not be a tournament.
            /// </summary>
            public static readonly Dictionary<GameType, Type> IconControllerTypeByTournamentType = new Dictionary<GameType, Type>
            {
                { GameType.RomeCasino, typeof(RomeCasinoIconController) },
                { GameType.GoldenDragonCasino, typeof(GoldenDragonCasinoIconController) },
                { GameType.ArabicaPalaceCasino, typeof(ArabicaPalaceCasinoIconController) },
                { GameType.RedZarCasino, typeof(RedZarCasinoIconController) },
                { GameType.PyramidsCasino, typeof(PyramidsCasinoIconController) }
            };
        }

        public static class ColorsConfig
        {
            public static readonly Color Cyan = new Color(0f, 0.9f, 1f, 1f);
            // white, fully transparent: what a glow or light fades in from
            public static readonly Color kZeroAlpha = new Color(1f, 1f, 1f, 0f);
            /// <summary>
            /// Opaque grey with 110 on each channel; kClosedTournamentColor below is a darker 90.
            /// </summary>
            public static readonly Color32 kLoserHandColor = new Color32(110, 110, 110, 255);
            public static readonly Color32 kClosedTournamentColor = new Color32(90, 90, 90, 255);

            /// <summary>
            /// Keyed by the same five tournament types as IconControllerTypeByTournamentType; a new
            /// tournament must be added to both tables.
            /// </summary>
            public static readonly Dictionary<GameType, Color32> TournamentColors = new Dictionary<GameType, Color32>
            {
                { GameType.RomeCasino, new Color32(232, 190, 90, 255) },
                { GameType.GoldenDragonCasino, new Color32(230, 60, 50, 255) },
                { GameType.ArabicaPalaceCasino, new Color32(60, 200, 120, 255) },
                { GameType.RedZarCasino, new Color32(200, 30, 60, 255) },
                { GameType.PyramidsCasino, new Color32(250, 210, 60, 255) }
            };

            // glow of a hand rank: none (kZeroAlpha) below the first high rank, else a colour of its own
            public static readonly Dictionary<HandRankType, Color> HandRanksColors = CreateRankColors(kZeroAlpha);

            /// <summary>
            /// The same rank table, but with white instead of transparency below
            /// kFirstHighRankHandType, converted to bytes; for example, ThreeOfKind's 0.2 red
            /// channel becomes 51.
            /// </summary>
            public static readonly Dictionary<HandRankType, Color32> WinningHandColors = ToColor32(CreateRankColors(Color.white));

            /// <summary>
            /// Gives every HandRankType value a colour. The first matching test in the chain wins,
            /// and the &lt; tests compare underlying values, so they assume HandRankType rises with
            /// hand strength.
            /// </summary>
            private static Dictionary<HandRankType, Color> CreateRankColors(Color lowRankColor)
            {
                var colors = new Dictionary<HandRankType, Color>();
                // A name that shares another's value is listed again; the indexer then rewrites
                // the same entry instead of throwing as Add would.
                foreach (HandRankType rank in Enum.GetValues(typeof(HandRankType)))
                {
                    // For example, Flush fails the first three tests and gets purple, any other
                    // rank below RoyalFlush gets pale grey, and RoyalFlush and anything above it
                    // get gold.
                    colors[rank] = rank < ExperienceConfigFile.kFirstHighRankHandType ? lowRankColor
                        : rank == HandRankType.ThreeOfKind ? new Color(0.2f, 0.5f, 1f, 1f)
                        : rank == HandRankType.Straight ? new Color(0.2f, 0.9f, 0.3f, 1f)
                        : rank == HandRankType.Flush ? new Color(0.7f, 0.3f, 1f, 1f)
                        : rank < HandRankType.RoyalFlush ? new Color(0.85f, 0.85f, 0.9f, 1f)
                        : new Color(1f, 0.8f, 0.2f, 1f);
                }
                return colors;
            }

            /// <summary>
            /// Relies on Unity's implicit Color to Color32 conversion, which clamps each channel to
            /// 0..1 and scales it to 0..255.
            /// </summary>
            private static Dictionary<HandRankType, Color32> ToColor32(Dictionary<HandRankType, Color> colors)
            {
                var result = new Dictionary<HandRankType, Color32>();
                foreach (var pair in colors)
                {
                    result[pair.Key] = pair.Value;
                }
                return result;
            }
        }

        public static class StringsConfig
        {
            // sprite names
            public const string kAvatarNameFormat = "Avatar{0}";
            /// <summary>
            /// Takes two arguments written back to back; for example, (2, 4) gives "Ring24".
            /// </summary>
            public const string kRingImageNameFormat = "Ring{0}{1}";
            public const string kTableBackgroundNameFormat = "TableBackground{0}";
            /// <summary>
            /// The Default names hold no placeholder and are used as they are.
            /// </summary>
            public const string kDefaultTableBackgroundNameFormat = "TableBackgroundDefault";
            public const string kDeckVisualNameFormat = "DeckVisual{0}";
            public const string kDefaultDeckVisualNameFormat = "DeckVisualDefault";
            public const string kTournamentBackgroundNameFormat = "TournamentBackground{0}";
            public const string kLevelUpTableNameFormat = "LevelUpTable{0}";

            // texts
            public const string kWinLossFormat = "{0}/{1}";
            public const string kRingProgressFormat = "{0}/{1}";
            /// <summary>
            /// For example, 500 gives "$500".
            /// </summary>
            public const string kTournamentPrizeFormat = "${0}";
            // caption, font size of the prize, prize
            public const string kTournamentPrizeCaptionFormat = "{0} <size={1}>{2}</size>";
            public const string DefaultVerificationWindowConfirmButtonText = "OK";
            public const string DefaultVerificationWindowCancelButtonText = "CANCEL";

            // links
            public const string kFacebookURL = "https://www.facebook.com/pokerko";
            public const string kStoreDeepLink = "market://details?id=com.pokerko.game";
            public const string kAboutUsLink = "https://pokerko.example/about";
            public const string kTosLink = "https://pokerko.example/terms";
        }

        public static class FacebookConfig
        {
            public const int kProfilePictureSize = 128;
            public const int kMaxLoadedFriends = 500;

            public const string kGameFeedName = "Poker KO";
            public const string kGameInviteTitle = "Poker KO";
            public const string kGameInviteText = "Come and play Poker KO with me!";

            // pictures of the stories, formed into links by FormLink
            public const string kStoryPictureUrlFormat = "https://pokerko.example/stories/{0}.png";
            public const string kNormalLevelUpLink = "level_up";
            /// <summary>
            /// Format these with their arguments first, then pass the result to FormLink; for
            /// example, kNormalGameVictoryLinkFormat with 3 and 1 gives "victory_3_1".
            /// </summary>
            public const string kTournamentUnlockedLinkFormat = "tournament_unlocked_{0}";
            public const string kDailyBonusLink = "daily_bonus";
            public const string kGamePerfectVictoryLink = "perfect_victory";
            // user score, opponent score
            public const string kNormalGameVictoryLinkFormat = "victory_{0}_{1}";
            // tournament, ring level
            public const string kTournamentRingUnlockedLinkFormat = "ring_{0}_{1}";
            // tournament
            public const string kTournamentVictoryLink = "tournament_victory_{0}";

            public const string kLevelUpCaption = "LEVEL UP!";
            public const string kNormalLevelUpDescription = "I have reached a new level in Poker KO!";
            public const string kTournamentUnlockedDescription = "I have reached a new level and unlocked a new tournament in Poker KO!";
            public const string kDailyBonusCaption = "DAILY BONUS";
            // chips
            public const string kDailyBonusDescriptionFormat = "I have collected {0} chips of daily bonus in Poker KO!";
            public const string kGamePerfectVictoryCaption = "PERFECT VICTORY!";
            // opponent, user score, opponent score
            public const string kGamePerfectVictoryDescription = "I have knocked out {0} {1}:{2} in Poker KO!";
            public const string kNormalGameVictoryCaption = "VICTORY!";
            /// <summary>
            /// Takes the opponent and the two scores, like the perfect victory text.
            /// </summary>
            public const string kNormalGameVictoryDescription = "I have beaten {0} {1}:{2} in Poker KO!";
            public const string kTournamentRingUnlockedCaption = "NEW RING!";
            public const string kTournamentVictoryCaption = "TOURNAMENT VICTORY!";
            public const string kTournamentVictoryDescription = "I have won a tournament in Poker KO!";

            /// <summary>
            /// Only puts pictureName into kStoryPictureUrlFormat; the name must already be
            /// formatted.
            /// </summary>
            public static string FormLink(string pictureName)
            {
                return string.Format(kStoryPictureUrlFormat, pictureName);
            }
        }
    }
}
