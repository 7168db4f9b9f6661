/*
 * Per-slot state: a fixed game type, the loaded profile, and scores and flags taken from one match
 * for the given player id. The view sets ConnectorWasFilled so that the connector fills only once.
 */
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentUserModel : SyroLio.Core.Observable
    {
        public readonly GameType GameType;

        public bool ConnectorWasFilled;

        public TournamentUserModel(GameType tournamentType)
        {
            GameType = tournamentType;
        }

        public ExtendedUser User { get; private set; }

        public string UserID { get; private set; }

        public int UserScore { get; private set; }

        public int OpponentScore { get; private set; }

        public bool IsLatestFinishedMatch { get; private set; }

        public bool IsLoser { get; private set; }

        public bool IsWinner { get; private set; }

        public Domain.Tournament Tournament { get; private set; }

        public void AssignData(ExtendedUser user)
        {
            User = user;
        }

        public void AssignData(string userID, Domain.Tournament tournament, Domain.Match match)
        {
            UserID = userID;
            // Scores are read from whichever side the id occupies. With MinimalVictoryScore 3 and
            // a 3–1 match where the id is Player1, UserScore is 3 and OpponentScore 1, so IsWinner
            // is true and IsLoser false.
            UserScore = match.Player1 == userID ? match.Player1Score : match.Player2Score;
            OpponentScore = match.Player2 == userID ? match.Player1Score : match.Player2Score;

            IsLoser = OpponentScore >= AppConfig.GameConfig.MinimalVictoryScore;
            IsWinner = UserScore >= AppConfig.GameConfig.MinimalVictoryScore;

            // Compares this match with the last one tournament.GetMatches returns for the player.
            // With an empty id or no matches, the flag keeps its previous value.
            if (!string.IsNullOrEmpty(userID))
            {
                List<Match> matches = tournament.GetMatches(userID);
                if (matches.Count > 0)
                {
                    Match latestMatch = matches.Last();
                    IsLatestFinishedMatch = latestMatch.Id == match.Id;
                }
            }
        }
    }
}
