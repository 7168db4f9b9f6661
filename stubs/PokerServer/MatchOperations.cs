// Stand-in for the game's server: quick play and the operations at the table (the match's rules are in Match).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Configs;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Chat;
using PokerKO.Net.Messages.JoinGame;
using PokerKO.Net.Messages.Joker;
using PokerKO.Net.Messages.Login;
using PokerKO.Net.Messages.Turn;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        // the last row is dealt face down in quick play (and in the tutorial)
        private static readonly int[] kQuickPlayClosedRows = { 4 };
        private static readonly string[] kOpponentNames = { "Alex", "Maria", "Viktor", "Lena", "Omar", "Sofia", "Jonas", "Ines" };
        private static readonly AvatarType[] kOpponentAvatars = { AvatarType.MaleWithHat, AvatarType.MaleBold, AvatarType.FemaleCurlyHair, AvatarType.FemaleShortHair, AvatarType.Asian, AvatarType.Femme };

        private readonly List<Match> _matches = new List<Match>();

        private void AddMatchOperations()
        {
            TurnTime = TimeSpan.FromSeconds(AppConfig.GameConfig.MaxTurnDuration);
            ServerMoveTime = TimeSpan.FromSeconds(1.5);

            _handlers[OperationCode.JoinToGame] = JoinToGame;
            _handlers[OperationCode.Ready] = (peer, player, request) => InMatch(player, match => match.Ready(player));
            _handlers[OperationCode.Turn] = Turn;
            _handlers[OperationCode.Joker] = (peer, player, request) => InMatch(player, match => match.Reveal(player, Expect<JokerMessage>(request)));
            _handlers[OperationCode.ChatMessage] = (peer, player, request) => InMatch(player, match => match.Chat(player, Expect<GameChatMessage>(request)));
            _handlers[OperationCode.Forfeit] = (peer, player, request) => InMatch(player, match => match.Forfeit(player));
            _handlers[OperationCode.PlayAgain] = PlayAgain;
            _handlers[OperationCode.Quit] = Quit;
        }

        #region Settings

        // how long a client has for a turn before the server skips it
        public TimeSpan TurnTime { get; set; }

        // how long the server's players think before they move
        public TimeSpan ServerMoveTime { get; set; }

        internal ExperienceConfig ExperienceConfig
        {
            get { return _experienceConfig; }
        }

        // experience on the current level, carried over to the next levels as ExperienceConfig sets them
        internal void AddExperience(Person person, int points)
        {
            person.Experience += points;
            while (person.Level < _experienceConfig.MaxLevel && person.Experience >= _experienceConfig.GetLevelUpExperience(person.Level))
            {
                person.Experience -= _experienceConfig.GetLevelUpExperience(person.Level);
                person.Level++;
            }
        }

        #endregion

        #region Control (host and tests)

        public IList<Match> Matches
        {
            get { return _matches; }
        }

        // seats the two at a new match (the first side moves first) and tells their clients; the deck in the order it
        // is drawn (see Match), a shuffle unless given (e.g. a scripted deal)
        public Match StartMatch(GameType type, int buyIn, int[] closedRows, ServerPlayer first, ServerPlayer second, IEnumerable<Card> deck = null)
        {
            var match = new Match(this, type, buyIn, closedRows, first, second, deck ?? Match.ShuffledDeck(_random));
            _matches.Add(match);
            match.Start();
            return match;
        }

        // the player gives up the match he sits at (e.g. the user's stand-in opponent: the user sees him disconnect)
        public void Forfeit(string playerId)
        {
            var player = FindPlayer(playerId);
            if (player != null && player.Match != null && !player.Match.IsOver)
            {
                player.Match.Forfeit(player);
            }
        }

        #endregion

        private void ServiceMatches()
        {
            foreach (var match in _matches.ToList())
            {
                match.Service();
                if (match.IsOver && match.Sides.All(side => side.Player.Match != match || side.Player.IsServerPlayed))
                {
                    _matches.Remove(match);
                }
            }
        }

        private static NetworkMessage InMatch(ServerPlayer player, Action<Match> operation)
        {
            if (player.Match == null)
            {
                throw new OperationException(PokerReturnCode.InvalidGameId, "not at a table");
            }
            operation(player.Match);
            return null;
        }

        private NetworkMessage JoinToGame(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var buyIn = Expect<JoinGameMessage>(request).BuyIn;
            if (!_stakesConfig.StakesByLevel[player.Person.Level].AvailableStakes.Contains(buyIn) || buyIn > player.Person.Chips)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no stake of " + buyIn + " for this player");
            }
            if (player.Match != null && !player.Match.IsOver)
            {
                throw new OperationException(PokerReturnCode.InvalidGameId, "already at a table");
            }
            var opponent = CreateOpponent(player.Person, buyIn);
            var userFirst = _random.Next(2) == 0;
            StartMatch(GameType.QuickPlay, buyIn, kQuickPlayClosedRows, userFirst ? player : opponent, userFirst ? opponent : player);
            return new JoinGameResponseMessage(opponent.Person.Id) { Message = "playing " + opponent.Person.Name };
        }

        // a stand-in person near the player's level, with chips for any bet, kept as a player
        private ServerPlayer CreateOpponent(Person person, int buyIn)
        {
            var id = "opponent-" + (_players.Count + 1);
            var opponent = CreatePlayer(id, new LoginMessage());
            opponent.IsServerPlayed = true;
            opponent.Person.Name = kOpponentNames[_random.Next(kOpponentNames.Length)];
            opponent.Person.Avatar = kOpponentAvatars[_random.Next(kOpponentAvatars.Length)];
            opponent.Person.Level = Math.Max(0, Math.Min(_experienceConfig.MaxLevel, person.Level + _random.Next(-2, 3)));
            opponent.Person.Chips = kStartingChips + 10 * buyIn;
            _players.Add(id, opponent);
            return opponent;
        }

        private NetworkMessage Turn(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var turn = Expect<TurnMessage>(request);
            return InMatch(player, match =>
            {
                if (turn.Type == TurnType.Normal)
                {
                    match.Place(player, turn.Hand);
                }
                else if (turn.Type == TurnType.Bet || turn.Type == TurnType.Fold)
                {
                    match.Bet(player, turn.IsFold ? Match.kFold : turn.BetModifier);
                }
                else
                {
                    throw new OperationException(PokerReturnCode.InvalidGameId, turn.Type + " turns are not played here");
                }
            });
        }

        // another match with the same opponent and stake, once both asked for it
        private NetworkMessage PlayAgain(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            return InMatch(player, match => PlayAgain(player, match));
        }

        private void PlayAgain(ServerPlayer player, Match match)
        {
            if (!match.PlayAgain(player))
            {
                return;
            }
            if (match.Sides.Any(side => side.Player.Person.Chips < match.BuyIn))
            {
                SendEvent(player, EventCode.Terminate, null);
                return;
            }
            var sides = match.Sides.OrderBy(side => _random.Next()).Select(side => side.Player).ToArray();
            StartMatch(match.Info.Type, match.BuyIn, match.Info.ClosedRowsIndexArray, sides[0], sides[1]);
        }

        // the player leaves the game, tournament or tutorial for the lobby: a match not over is forfeited, and so is a
        // tournament left before its end
        private NetworkMessage Quit(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            LeaveTournament(player);
            var match = player.Match;
            if (match != null)
            {
                if (!match.IsOver)
                {
                    match.Forfeit(player);
                }
                player.Match = null;
            }
            return new ResponseMessage("back in the lobby");
        }
    }
}
