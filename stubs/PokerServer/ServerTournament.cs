// Stand-in for the game's server: one tournament tree it runs, the player who joined it (stand-in opponents fill the
// other seats) and the table matches its tree matches are played at.
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.TO;

namespace PokerKO.Server
{
    public sealed class ServerTournament
    {
        private readonly Dictionary<string, Match> _tables = new Dictionary<string, Match>();

        public ServerTournament(TournamentInfo info, ServerPlayer player)
        {
            Info = info;
            Player = player;
            PlayerId = player.Person.Id;
            Tournament = Tournament.Create(info.Type, info.PlayerCount);
            Seat(PlayerId);
        }

        public TournamentInfo Info { get; private set; }

        public Tournament Tournament { get; private set; }

        // the player who joined, null once he has left the tree
        public ServerPlayer Player { get; set; }

        public string PlayerId { get; private set; }

        // the player's result, once he is knocked out or the champion
        public TournamentResultMessage Result { get; set; }

        // the player's match that MatchStart announced, until it is played
        public string AnnouncedMatchId { get; set; }

        // the tree waits until then for its next step (a seat taken, a match announced)
        public DateTime PausedUntil { get; set; }

        // the player forfeited: his opponents win without playing
        public bool IsForfeited { get; set; }

        // the champion has had his prize
        public bool IsCrowned { get; set; }

        public IEnumerable<Domain.Match> FirstRound
        {
            get { return Tournament.Left[0].Matches.Concat(Tournament.Right[0].Matches); }
        }

        public bool IsFull
        {
            get { return FirstRound.All(m => !string.IsNullOrEmpty(m.Player1) && !string.IsNullOrEmpty(m.Player2)); }
        }

        public bool IsFinished
        {
            get { return Tournament.Final.IsFinished; }
        }

        // the player's match with both seats taken and not played yet, else null
        public Domain.Match PlayerMatch
        {
            get { return ReadyMatches().FirstOrDefault(m => m.HasPlayer(PlayerId)); }
        }

        // takes the next free seat of the first round
        public void Seat(string playerId)
        {
            var match = FirstRound.First(m => string.IsNullOrEmpty(m.Player1) || string.IsNullOrEmpty(m.Player2));
            SetSeat(match, string.IsNullOrEmpty(match.Player1), playerId);
        }

        // the matches whose two players are known and that are not played yet, in play order
        public IEnumerable<Domain.Match> ReadyMatches()
        {
            return Tournament.AllMatches().Where(m => !m.IsFinished && !string.IsNullOrEmpty(m.Player1) && !string.IsNullOrEmpty(m.Player2));
        }

        // the table the tree's match is played at, null before it starts
        public Match TableOf(Domain.Match match)
        {
            Match table;
            return _tables.TryGetValue(match.Id, out table) ? table : null;
        }

        public void PlayAt(Domain.Match match, Match table)
        {
            _tables[match.Id] = table;
        }

        // records a played match from its table's result (a forfeit as a plain win) and moves its winner on: to the
        // half's next round, to the final after the half's last
        public void Finish(Domain.Match match, Match table)
        {
            var result = table.Sides.First(side => side.Player.Person.Id == match.Player1).GameOver;
            if (result.IsForfeit || result.IsEnemyForfeit)
            {
                FinishByForfeit(match, result.IsForfeit ? match.Player1 : match.Player2);
                return;
            }
            Finish(match, result.UserScore, result.OpponentScore, result.UserHighestHand, result.OpponentHighestHand);
        }

        // the other player wins a match the loser does not play
        public void FinishByForfeit(Domain.Match match, string loser)
        {
            var score = AppConfig.GameConfig.MinimalVictoryScore;
            Finish(match, match.Player2 == loser ? score : 0, match.Player1 == loser ? score : 0, null, null);
        }

        private void Finish(Domain.Match match, int player1Score, int player2Score, HandRankTO player1Hand, HandRankTO player2Hand)
        {
            match.Player1Score = player1Score;
            match.Player2Score = player2Score;
            match.Player1HighestHand = player1Hand;
            match.Player2HighestHand = player2Hand;
            match.Winner = player1Score > player2Score ? match.Player1 : match.Player2;
            match.IsFinished = true;

            foreach (var half in new[] { Tournament.Left, Tournament.Right })
            {
                for (var round = 0; round < half.Length; round++)
                {
                    var index = Array.IndexOf(half[round].Matches, match);
                    if (index < 0)
                    {
                        continue;
                    }
                    if (round + 1 < half.Length)
                    {
                        SetSeat(half[round + 1].Matches[index / 2], index % 2 == 0, match.Winner);
                    }
                    else
                    {
                        SetSeat(Tournament.Final, half == Tournament.Left, match.Winner);
                    }
                    return;
                }
            }
        }

        private static void SetSeat(Domain.Match match, bool isFirst, string playerId)
        {
            if (isFirst)
            {
                match.Player1 = playerId;
            }
            else
            {
                match.Player2 = playerId;
            }
        }
    }
}
