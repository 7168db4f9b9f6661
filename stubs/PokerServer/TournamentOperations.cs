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
using PokerKO.Net.Messages.Tournaments;
using PokerKO.TO;
using PokerKO.UI.Game;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        private const int kLeaderboardSize = 10;

        private readonly List<ServerTournament> _tournaments = new List<ServerTournament>();

        private void AddTournamentOperations()
        {
            _handlers[OperationCode.GetLeaderboard] = GetLeaderboard;
            _handlers[OperationCode.JoinToTournament] = JoinToTournament;
            _handlers[OperationCode.MatchReady] = MatchReady;
            _handlers[OperationCode.GetTournament] = GetTournament;
            _handlers[OperationCode.GetTournamentResult] = GetTournamentResult;
            _handlers[OperationCode.GetPersonProfiles] = GetPersonProfiles;
        }

        #region Control (host and tests)

        // the time a tree takes for a step of its own: each stand-in taking a seat after the player joined, the
        // announcement of his match again when he comes back to the tree
        public TimeSpan TournamentPace { get; set; } = TimeSpan.FromSeconds(0.5);

        // the deck of the player's next tournament match, in the order it is drawn (see Match); a shuffle when null
        public IEnumerable<Card> NextTournamentDeck { get; set; }

        // the tree the player is in, until he leaves it
        public ServerTournament FindTournament(string playerId)
        {
            return _tournaments.FirstOrDefault(t => t.Player != null && t.PlayerId == playerId);
        }

        #endregion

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
            var tournament = FindPlayerTournament(player);
            var match = tournament.PlayerMatch;
            if (match == null || match.Id != tournament.AnnouncedMatchId || tournament.TableOf(match) != null)
            {
                throw new OperationException((short)ErrorCode.TournamentNotStarted, "no match ready");
            }
            tournament.PlayAt(match, StartTournamentMatch(tournament, match, NextTournamentDeck));
            NextTournamentDeck = null;
            return new ResponseMessage("match ready");
        }

        // the tree, for a player who comes back to it
        private NetworkMessage GetTournament(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var tournament = FindPlayerTournament(player);
            // the match announced before he left is announced again
            var match = tournament.PlayerMatch;
            if (match != null && tournament.TableOf(match) == null)
            {
                tournament.AnnouncedMatchId = null;
                tournament.PausedUntil = Now + TournamentPace;
            }
            return new TournamentUpdateMessage { Tournament = tournament.Tournament };
        }

        private NetworkMessage GetTournamentResult(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var tournament = FindPlayerTournament(player);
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

        // the player's tournament, else the operation is refused
        private ServerTournament FindPlayerTournament(ServerPlayer player)
        {
            var tournament = FindTournament(player.Person.Id);
            if (tournament == null)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "not in a tournament");
            }
            return tournament;
        }

        private void LeaveTournament(ServerPlayer player)
        {
            var tournament = FindTournament(player.Person.Id);
            if (tournament == null)
            {
                return;
            }
            tournament.IsForfeited = tournament.Result == null;
            tournament.Player = null;
        }

        // each tree: a seat taken by a stand-in at each step until it is full, then its ready matches played (the
        // player's announced, played when he is ready), the player told of each change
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
                    var table = tournament.TableOf(match);
                    if (table != null)
                    {
                        if (table.IsOver)
                        {
                            tournament.Finish(match, table);
                            TellPlayerResult(tournament, match);
                            changed = true;
                        }
                    }
                    else if (!match.HasPlayer(tournament.PlayerId))
                    {
                        tournament.PlayAt(match, StartTournamentMatch(tournament, match));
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

        // a stand-in near the player's level takes the next seat, under a name no one else has in the tree while names last
        private void SeatStandIn(ServerTournament tournament)
        {
            var standIn = CreateOpponent(FindPlayer(tournament.PlayerId).Person, 0);
            var taken = tournament.FirstRound.SelectMany(m => new[] { m.Player1, m.Player2 }).Select(FindPlayer).Where(p => p != null).Select(p => p.Person.Name);
            standIn.Person.Name = kOpponentNames.Except(taken).OrderBy(name => _random.Next()).DefaultIfEmpty(standIn.Person.Name).First();
            tournament.Seat(standIn.Person.Id);
        }

        // a table match of the tree's two players, without buy-in, the tournament's rows closed, the upper seat first;
        // the deck in the order it is drawn (see Match), a shuffle unless given
        private Match StartTournamentMatch(ServerTournament tournament, Domain.Match match, IEnumerable<Card> deck = null)
        {
            return StartMatch(tournament.Info.Type, 0, GameService.GetClosedRowsByTournamentType(tournament.Info.Type).ToArray(),
                              FindPlayer(match.Player1), FindPlayer(match.Player2), deck);
        }

        // after his match the player hears how the tournament goes on for him, before his table's result:
        // TournamentFinish with the prize for the champion, MatchFinish otherwise (finished when knocked out)
        private void TellPlayerResult(ServerTournament tournament, Domain.Match match)
        {
            if (!match.HasPlayer(tournament.PlayerId))
            {
                return;
            }
            var player = FindPlayer(tournament.PlayerId);
            var isChampion = CrownChampion(tournament) == player;
            var bestHand = tournament.Tournament.GetBestHand(tournament.PlayerId);
            var result = new TournamentResultMessage
            {
                Tournament = tournament.Tournament,
                Person = player.Person,
                Profile = player.Profile,
                ChipReward = isChampion ? tournament.Info.Prize : 0,
                ExperiencePoints = isChampion ? tournament.Info.Experience : 0,
                IsFinished = match.Winner != tournament.PlayerId || isChampion,
                UserHighestHandRank = bestHand != null ? new HandRankTO(bestHand) : null
            };
            if (result.IsFinished)
            {
                tournament.Result = result;
            }
            SendEvent(tournament.Player, isChampion ? EventCode.TournamentFinish : EventCode.MatchFinish, result);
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
    }
}
