// Stand-in for the game's server: a player back at his table after his connection dropped or his app started anew.
// The login sends him to the Game scene while he sits at a match (until he leaves it with Quit); GetGame answers the
// table as he sees it, from the match's state (the match ran on meanwhile: see Match).
using System;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.GetGame;
using PokerKO.Net.Messages.Login;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        private void AddRejoinOperations()
        {
            _handlers[OperationCode.GetGame] = GetGame;
        }

        // where the login takes the player: to his match's table, else the lobby
        private static PlayerLocation LocationOf(ServerPlayer player)
        {
            if (player.Match == null)
            {
                return PlayerLocation.Lobby;
            }
            return player.Match.Info.Type == GameType.Tutorial ? PlayerLocation.TutorialGame : PlayerLocation.Game;
        }

        private NetworkMessage GetGame(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var gameId = Expect<GetGameMessage>(request).GameId;
            var match = player.Match;
            if (match == null || (!string.IsNullOrEmpty(gameId) && gameId != match.Info.Id))
            {
                throw new OperationException(PokerReturnCode.InvalidGameId, "not at that table");
            }
            match.Rejoin(player);

            var side = match.SideOf(player);
            var other = match.Other(side);
            var isTurn = match.Mover != null;
            return new GetGameResponseMessage
            {
                BuyIn = match.BuyIn,
                Opponent = other.Player.Person,
                Hands = HandsAsSeen(match, side, true),
                OpponentHands = HandsAsSeen(match, other, false),
                TurnWait = isTurn ? match.TurnWaitFor(side) : null,
                // whole seconds (GameRejoinState waits for at least 5 of the player's turn)
                RemainingTurnTime = isTurn ? (int)Math.Max(0, (match.TurnEndTime - Now).TotalSeconds) : 0,
                UpcomingCard = match.Mover == side && match.UpcomingCard != null ? match.Shown(match.UpcomingCard, match.Row, true) : null,
                UpcomingOpponentCard = match.Mover == other && match.UpcomingCard != null ? match.Shown(match.UpcomingCard, match.Row, false) : null,
                GameOver = side.GameOver,
                GameInfo = match.Info,
                OpponentType = 0
            };
        }

        // a side's hands as the player sees them: isOwn for his own
        private static Hand[] HandsAsSeen(Match match, MatchSide side, bool isOwn)
        {
            return side.Hands.Select(hand => new Hand { Cards = hand.Select((card, row) => match.Shown(card, row, isOwn)).ToArray() }).ToArray();
        }
    }
}
