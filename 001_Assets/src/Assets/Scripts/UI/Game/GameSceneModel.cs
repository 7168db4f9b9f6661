/*
 * Holds the player, active row, match settings and game settings for a game scene, all set once in
 * the constructor. It also derives whether the opponent is a Facebook app friend.
 */
using System;
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.UI.Game
{
    [Serializable]
    internal sealed class GameSceneModel
    {
        public readonly PlayerProfile PlayerProfile;

        public readonly ActiveRow ActiveRow;

        public readonly MatchSettings MatchSettings;

        public readonly GameSettings GameSettings;

        public GameSceneModel(PlayerProfile player, ActiveRow activeRow, MatchSettings matchSettings, GameSettings gameSettings)
        {
            PlayerProfile = player;
            MatchSettings = matchSettings;
            ActiveRow = activeRow;
            GameSettings = gameSettings;
        }

        public bool IsGameWithFriend
        {
            // Reads the login flag from AppModel.Instance.GameSettings, not from this model's
            // GameSettings field. Returns true only when logged in and some app friend's
            // FacebookID equals the opponent profile id.
            get { return AppModel.Instance.GameSettings.IsLoggedIn && AppModel.Instance.FacebookFriendList.AppFriendList.Any(f => f.FacebookID == MatchSettings.OpponentProfile.Id); }
        }
    }
}
