/*
 * Immutable data handed to the game result window. Per-player stats pair a profile with that
 * player's highest hand rank, next to the game-over message, match and game settings, game type,
 * buy-in, and the replay and friend-game flags. Every field is readonly and is set once in a
 * constructor.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Messages;

namespace PokerKO.UI.Game.Components
{
    public sealed class GameResultUserStats
    {
        public readonly ExtendedUser Profile;
        public readonly HandRank HighestHand;

        public GameResultUserStats(ExtendedUser profile, HandRank highestHand)
        {
            Profile = profile;
            HighestHand = highestHand;
        }
    }

    /// <summary>
    /// The window reads UserStats, EnemyStats, GameOverMessage, MatchSettings and GameSettings from
    /// this; the other fields are only carried.
    /// </summary>
    public sealed class GameResultWindowModel : Observable
    {
        public readonly GameResultUserStats UserStats;
        public readonly GameResultUserStats EnemyStats;
        public readonly GameOverMessage GameOverMessage;
        public readonly MatchSettings MatchSettings;
        public readonly GameType GameType;
        public readonly GameSettings GameSettings;
        public readonly int BuyIn;
        public readonly bool ReplayAvailable;
        public readonly bool IsGameWithFriend;

        /// <summary>
        /// buyIn is the only optional argument and defaults to 0 when omitted.
        /// </summary>
        public GameResultWindowModel(GameResultUserStats userStats, GameResultUserStats enemyStats, GameOverMessage gameOverMessage, MatchSettings matchSettings, GameType gameType, GameSettings gameSettings, bool replayAvailable, bool isGameWithFriend, int buyIn = 0)
        {
            UserStats = userStats;
            EnemyStats = enemyStats;
            GameOverMessage = gameOverMessage;
            MatchSettings = matchSettings;
            GameType = gameType;
            GameSettings = gameSettings;
            ReplayAvailable = replayAvailable;
            BuyIn = buyIn;
            IsGameWithFriend = isGameWithFriend;
        }
    }
}
