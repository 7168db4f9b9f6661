// Stand-in for the game's server: tournaments. The leaderboard, joining with the buy-in, the tree it fills with
// stand-in opponents and runs (it plays the matches between stand-ins itself), the player's matches, the result.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetPersonProfiles;
using PokerKO.Net.Messages.JoinTournament;
using PokerKO.Net.Messages.Login;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.TO;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        private const int kLeaderboardSize = 10;
        private const int kStandInLevelSpread = 5;

        private static readonly string[] kStandInNames =
        {
            "Marco", "Giulia", "Lorenzo", "Sofia", "Hiro", "Mei", "Omar", "Layla",
            "Ivan", "Nadia", "Diego", "Elena", "Kofi", "Amara", "Liam", "Yuki"
        };

        private static readonly AvatarType[] kStandInAvatars =
        {
            AvatarType.MaleWithHat, AvatarType.MaleBold, AvatarType.FemaleCurlyHair, AvatarType.FemaleShortHair,
            AvatarType.Asian, AvatarType.Femme
        };

        private readonly List<ServerTournament> _tournaments = new List<ServerTournament>();
        private readonly List<ServerPlayer> _standIns = new List<ServerPlayer>();

        private void AddTournamentOperations()
        {
            _handlers[OperationCode.GetLeaderboard] = GetLeaderboard;
            _handlers[OperationCode.JoinToTournament] = JoinToTournament;
            _handlers[OperationCode.MatchReady] = MatchReady;
            _handlers[OperationCode.GetTournament] = GetTournament;
            _handlers[OperationCode.GetTournamentResult] = GetTournamentResult;
            _handlers[OperationCode.GetPersonProfiles] = GetPersonProfiles;

            // leaving the tree before the end forfeits the tournament
            var quit = _handlers[OperationCode.Quit];
            _handlers[OperationCode.Quit] = (peer, player, request) =>
            {
                LeaveTournament(player);
                return quit(peer, player, request);
            };
        }

        #region Control (host and tests)

        // how long the server takes to play a match between two stand-ins
        public TimeSpan StandInMatchDuration { get; set; } = TimeSpan.FromSeconds(15);

        // the time a tree takes for a step of its own: each stand-in taking a seat after the player joined, the
        // announcement of his match again when he comes back to the tree
        public TimeSpan TournamentPace { get; set; } = TimeSpan.FromSeconds(0.5);

        // the tree the player is in, until he leaves it
        public ServerTournament FindTournament(string playerId)
        {
            return _tournaments.FirstOrDefault(t => t.Player != null && t.PlayerId == playerId);
        }

        #endregion

        private PlayerLocation LocationOf(ServerPlayer player)
        {
            return FindTournament(player.Person.Id) != null ? PlayerLocation.TournamentTree : PlayerLocation.Lobby;
        }

        #region Operations

        // the players with the most victories in the tournament, best first
        private NetworkMessage GetLeaderboard(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var type = Expect<GetLeaderboardMessage>(request).Type;
            var top = _players.Values
                .Select(p => new { p.Person, Ring = p.Profile.FindRing(type) })
                .Where(p => p.Ring != null && p.Ring.Victories > 0)
                .OrderByDescending(p => p.Ring.Victories).ThenBy(p => p.Person.Name)
                .Take(kLeaderboardSize)
                .ToList();
            return new GetLeaderboardResponseMessage
            {
                Players = top.Select(p => p.Person).ToArray(),
                Wins = top.Select(p => p.Ring.Victories).ToArray()
            };
        }

        private NetworkMessage JoinToTournament(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var type = Expect<JoinTournamentMessage>(request).Type;
            TournamentInfo info;
            if (!_tournamentInfoConfig.TournamentInfoByType.TryGetValue(type, out info))
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no tournament " + type);
            }
            if (player.Person.Level < info.LevelRequirement)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "level " + info.LevelRequirement + " needed");
            }
            if (player.Person.Chips < info.BuyIn)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "buy-in " + info.BuyIn + " needed");
            }
            if (FindTournament(player.Person.Id) != null)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "already in a tournament");
            }

            player.Person.Chips -= info.BuyIn;
            player.Profile.FindRing(type).Participations++;
            _tournaments.Add(new ServerTournament(info, player) { PausedUntil = Now + TournamentPace });
            return new JoinTournamentResponseMessage { Person = player.Person, Profile = player.Profile };
        }

        // the player is at the table for the match MatchStart announced
        private NetworkMessage MatchReady(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var tournament = FindTournament(player.Person.Id);
            if (tournament == null)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "not in a tournament");
            }
            var match = tournament.PlayerMatch;
            if (match == null || match.Id != tournament.AnnouncedMatchId || tournament.IsPlayingMatch)
            {
                throw new OperationException((short)ErrorCode.TournamentNotStarted, "no match ready");
            }
            tournament.IsPlayingMatch = true;
            return new ResponseMessage("match ready");
        }

        // the tree, for a player who comes back to it
        private NetworkMessage GetTournament(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var tournament = FindTournament(player.Person.Id);
            if (tournament == null)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "not in a tournament");
            }
            // the match announced before he left is announced again
            if (!tournament.IsPlayingMatch)
            {
                tournament.AnnouncedMatchId = null;
                tournament.PausedUntil = Now + TournamentPace;
            }
            return new TournamentUpdateMessage { Tournament = tournament.Tournament };
        }

        private NetworkMessage GetTournamentResult(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var tournament = FindTournament(player.Person.Id);
            if (tournament == null)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "not in a tournament");
            }
            if (tournament.Result == null)
            {
                throw new OperationException((short)ErrorCode.NoResult, "still playing");
            }
            return tournament.Result;
        }

        // the people asked for, in the order asked
        private NetworkMessage GetPersonProfiles(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var ids = Expect<GetPersonProfilesMessage>(request).PersonIds ?? new string[0];
            return new GetPersonProfilesResponseMessage { Profiles = ids.Select(id => FindKnownPlayer(id).Person).ToArray() };
        }

        #endregion

        private void LeaveTournament(ServerPlayer player)
        {
            var tournament = player != null ? FindTournament(player.Person.Id) : null;
            if (tournament == null)
            {
                return;
            }
            tournament.IsForfeited = tournament.Result == null;
            tournament.Player = null;
        }

        // each tree: seated, its ready matches announced or played, the player told of each change
        private void ServiceTournaments()
        {
            foreach (var tournament in _tournaments.ToList())
            {
                if (Now < tournament.PausedUntil)
                {
                    continue;
                }
                if (!tournament.IsFull)
                {
                    SeatStandIn(tournament);
                    tournament.PausedUntil = Now + TournamentPace;
                    SendEvent(tournament.Player, tournament.IsFull ? EventCode.TournamentStart : EventCode.TournamentUpdate,
                              new TournamentUpdateMessage { Tournament = tournament.Tournament });
                    continue;
                }

                var changed = false;
                foreach (var match in tournament.ReadyMatches().ToList())
                {
                    if (!match.HasPlayer(tournament.PlayerId))
                    {
                        if (tournament.IsServerMatchDue(match, Now, StandInMatchDuration))
                        {
                            PlayStandInMatch(tournament, match);
                            changed = true;
                        }
                    }
                    else if (tournament.IsForfeited)
                    {
                        tournament.FinishByForfeit(match, tournament.PlayerId);
                        changed = true;
                    }
                    else if (match.Id != tournament.AnnouncedMatchId)
                    {
                        tournament.AnnouncedMatchId = match.Id;
                        SendEvent(tournament.Player, EventCode.MatchStart, null);
                    }
                }

                if (changed)
                {
                    CrownChampion(tournament);
                    SendEvent(tournament.Player, EventCode.TournamentUpdate, new TournamentUpdateMessage { Tournament = tournament.Tournament });
                }
                if (tournament.IsFinished && tournament.Player == null)
                {
                    _tournaments.Remove(tournament);
                }
            }
        }

        // the next free seat goes to a stand-in of the tournament's level who plays no other tournament
        private void SeatStandIn(ServerTournament tournament)
        {
            var level = tournament.Info.LevelRequirement;
            var standIn = _standIns.FirstOrDefault(s => s.Person.Level >= level && !_tournaments.Any(t => !t.IsFinished && t.HasPlayer(s.Person.Id)))
                          ?? CreateStandIn(level);
            tournament.Seat(standIn.Person.Id);
        }

        private ServerPlayer CreateStandIn(int level)
        {
            var number = _standIns.Count;
            var standIn = CreatePlayer("standin-" + (number + 1), new LoginMessage());
            standIn.Person.Name = kStandInNames[number % kStandInNames.Length] +
                                  (number < kStandInNames.Length ? string.Empty : " " + (number / kStandInNames.Length + 1));
            standIn.Person.Avatar = kStandInAvatars[_random.Next(kStandInAvatars.Length)];
            standIn.Person.Level = level + _random.Next(kStandInLevelSpread);
            _standIns.Add(standIn);
            _players.Add(standIn.Person.Id, standIn);
            return standIn;
        }

        // two stand-ins play: five hands each dealt from a shuffled deck, hand against hand by HandRank
        private void PlayStandInMatch(ServerTournament tournament, Match match)
        {
            var deck = Enum.GetValues(typeof(CardSuit)).Cast<CardSuit>()
                .SelectMany(suit => Enum.GetValues(typeof(CardNumber)).Cast<CardNumber>().Select(number => new Card(suit, number)))
                .OrderBy(card => _random.Next())
                .ToList();
            var hands1 = Enumerable.Range(0, Card.MAX_HANDS).Select(i => new HandRank(deck.Skip(i * 10).Take(5).ToList())).ToList();
            var hands2 = Enumerable.Range(0, Card.MAX_HANDS).Select(i => new HandRank(deck.Skip(i * 10 + 5).Take(5).ToList())).ToList();
            var score1 = hands1.Where((hand, i) => hand.CompareTo(hands2[i]) > 0).Count();
            var score2 = hands2.Where((hand, i) => hand.CompareTo(hands1[i]) > 0).Count();
            // a tie goes to the higher of one more card each
            while (score1 == score2)
            {
                var draw = deck[_random.Next(deck.Count)].CompareTo(deck[_random.Next(deck.Count)]);
                score1 += draw > 0 ? 1 : 0;
                score2 += draw < 0 ? 1 : 0;
            }
            tournament.Finish(match, score1, score2, new HandRankTO(hands1.Max()), new HandRankTO(hands2.Max()));
        }

        // the player's match at the table ended: the tree moves on, the player hears of his round before the GameOver
        private void FinishPlayerMatch(ServerTournament tournament, int playerScore, int opponentScore, HandRankTO playerHand, HandRankTO opponentHand)
        {
            var match = tournament.PlayerMatch;
            tournament.IsPlayingMatch = false;
            if (match == null)
            {
                return;
            }
            var isPlayer1 = match.Player1 == tournament.PlayerId;
            tournament.Finish(match, isPlayer1 ? playerScore : opponentScore, isPlayer1 ? opponentScore : playerScore,
                              isPlayer1 ? playerHand : opponentHand, isPlayer1 ? opponentHand : playerHand);
            var champion = CrownChampion(tournament);

            var player = FindPlayer(tournament.PlayerId);
            var won = match.Winner == tournament.PlayerId;
            var bestHand = tournament.Tournament.GetBestHand(tournament.PlayerId);
            var result = new TournamentResultMessage
            {
                Tournament = tournament.Tournament,
                Person = player.Person,
                Profile = player.Profile,
                ChipReward = champion == player ? tournament.Info.Prize : 0,
                ExperiencePoints = champion == player ? tournament.Info.Experience : 0,
                IsFinished = !won || champion == player,
                UserHighestHandRank = bestHand != null ? new HandRankTO(bestHand) : null
            };
            if (result.IsFinished)
            {
                tournament.Result = result;
            }
            SendEvent(tournament.Player, champion == player ? EventCode.TournamentFinish : EventCode.MatchFinish, result);
            SendEvent(tournament.Player, EventCode.TournamentUpdate, new TournamentUpdateMessage { Tournament = tournament.Tournament });
        }

        // once the final is played, its winner gets the prize, the experience and a victory on the ring
        // (a ring level up when the victories it needs are reached); null while the final is not played
        private ServerPlayer CrownChampion(ServerTournament tournament)
        {
            if (!tournament.IsFinished || tournament.IsCrowned)
            {
                return null;
            }
            tournament.IsCrowned = true;
            var info = tournament.Info;
            var champion = FindPlayer(tournament.Tournament.Final.Winner);
            champion.Person.Chips += info.Prize;
            AddExperience(champion.Person, info.Experience);

            var ring = champion.Profile.FindRing(info.Type);
            ring.Victories++;
            int needed;
            if (info.RingProgressRequirementByLevel.TryGetValue(ring.Level, out needed) && ++ring.Progress >= needed)
            {
                ring.Level++;
                ring.Progress = 0;
            }
            return champion;
        }

        // experience on the current level, carried over to the next levels as ExperienceConfig sets them
        private void AddExperience(Person person, int points)
        {
            if (person.Level >= _experienceConfig.MaxLevel)
            {
                return;
            }
            person.Experience += points;
            while (person.Level < _experienceConfig.MaxLevel && person.Experience >= _experienceConfig.GetLevelUpExperience(person.Level))
            {
                person.Experience -= _experienceConfig.GetLevelUpExperience(person.Level);
                person.Level++;
            }
        }
    }
}
