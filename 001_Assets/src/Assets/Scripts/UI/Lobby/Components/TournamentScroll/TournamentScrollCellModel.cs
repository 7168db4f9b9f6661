/*
 * Per-tournament view model that pairs the shared player profile with one game type. Availability
 * and ring are recomputed from the profile on every read, so they reflect later level or ring
 * changes.
 */
using SyroLio.Core;
using PokerKO.Domain;
using System.Linq;

namespace PokerKO.UI.Lobby.Components.TournamentScroll
{
    public sealed class TournamentScrollCellModel : Observable
    {
        public readonly PlayerProfile Player;
        public readonly GameType GameType;

        public TournamentScrollCellModel(PlayerProfile player, GameType tournamentType)
        {
            Player = player;
            GameType = tournamentType;
        }

        public bool IsAvailable
        {
            get
            {
                var tournamentInfoByType = AppConfig.TournamentInfoConfig.Config.TournamentInfoByType[GameType];
                var playerLevel = Player.Stats.Level;

                // A tournament becomes available once the player's level reaches the config
                // requirement, equal values included.
                return playerLevel >= tournamentInfoByType.LevelRequirement;
            }
        }

        public TournamentRing Ring
        {
            get
            {
                // First throws when the profile has no stats entry for this game type.
                return Player.TournamentStats.First(ts => ts.Type == GameType);
            }
        }
    }
}
