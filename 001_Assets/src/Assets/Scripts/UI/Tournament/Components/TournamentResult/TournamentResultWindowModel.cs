/*
 * Builds a read-only snapshot for the result window from the result message and the player's
 * profile. It takes this tournament type's ring from the result's profile and marks whether the
 * ring is at the top level. It counts the player's matches as the knockout round and decides
 * whether the ring was upgraded by this result.
 */
using SyroLio.Core;
using PokerKO.Domain;
using PokerKO.Net.Messages.Tournaments;
using System.Linq;

namespace PokerKO.UI.Tournament.Components.TournamentResult
{
    public sealed class TournamentResultWindowModel : Observable
    {
        public readonly GameType GameType;
        public readonly TournamentResultMessage TournamentResultMessage;
        public readonly PlayerProfile PlayerProfile;
        public readonly TournamentRing Ring;
        public readonly bool IsMaxLevelRing;
        public readonly GameSettings GameSettings;
        public readonly bool IsVictory;
        public readonly int KnockoutIndex;
        public readonly bool RingWasUpgraded;

        public TournamentResultWindowModel(GameType tournamentType, TournamentResultMessage tournamentResultMessage, PlayerProfile playerProfile, GameSettings gameSettings, bool isVictory)
        {
            GameType = tournamentType;
            TournamentResultMessage = tournamentResultMessage;
            PlayerProfile = playerProfile;
            // tournamentResultMessage.Profile must not be null here, or construction throws.
            Ring = tournamentResultMessage.Profile.FindRing(tournamentType);
            IsMaxLevelRing = Ring.Level == AppConfig.TournamentConfig.RingLevelsQuantity;
            GameSettings = gameSettings;
            IsVictory = isVictory;
            KnockoutIndex = tournamentResultMessage.Tournament.GetMatches(playerProfile.Id).Count;
            
            // A win that leaves the ring's progress at 0 below the top level counts as an upgrade.
            // For example, a victory at level 2 of 3 with progress 0 gives true.
            RingWasUpgraded = isVictory && Ring.Progress == 0 && !IsMaxLevelRing;
            // Looks up the player's stored ring of this type. If it was already at the top level,
            // the upgrade flag is cleared; if there is no stored ring, the flag keeps its value.
            var originalRing = playerProfile.TournamentStats.FirstOrDefault(ts => ts.Type == GameType);
            if (null != originalRing)
            {
                RingWasUpgraded &= originalRing.Level < AppConfig.TournamentConfig.RingLevelsQuantity;
            }
        }
    }
}
