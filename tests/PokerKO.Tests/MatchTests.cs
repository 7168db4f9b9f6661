using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Login;
using PokerKO.Net.Messages.Turn;
using PokerKO.Server;
using UnityEngine;
using Xunit;
using Match = PokerKO.Server.Match;

namespace PokerKO.Tests
{
    // Quick play and a match at the table against the server stand-in's opponent; a fold, through the game's
    // connection (PokerApp) alone.
    public class MatchTests : IDisposable
    {
        private readonly GameRun _game = new GameRun();
        /// <summary>
        /// Filled by the BettingTurnFinished handler that SitAtTable attaches; the last entry is
        /// the most recent bet.
        /// </summary>
        private readonly List<BettingTurnResponseMessage> _bets = new List<BettingTurnResponseMessage>();
        /// <summary>
        /// Set by the GameOver handler from SitAtTable; stays null until the match ends.
        /// </summary>
        private GameOverMessage _gameOver;

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void QuickPlayMatchGoesFromTheLobbyThroughThePlacementsABetAndTheShowdownBackToTheLobby()
        {
            var user = _game.EnterLobby("quick", 99);
            // Shortens the server opponent's move time so the twenty placements finish within the
            // waits.
            _game.Server.ServerMoveTime = TimeSpan.FromSeconds(0.1);
            _game.Do("click PlayNowSubMenu/Button");
            // Raising the stake once takes the buy-in to the 1000 checked below.
            _game.Do("click IncreaseBuyInButton");
            _game.Do("click PlayButton/Button");
            Assert.DoesNotContain("BuyInText", _game.Screen);
            _game.WaitUntil(() => user.Match != null, 5);
            var match = user.Match;
            var side = match.SideOf(user);
            Assert.Equal(1000, match.BuyIn);
            Assert.Equal(GameType.QuickPlay, match.Info.Type);

            for (int placed = 1; placed <= 20; placed++)
            {
                // Each placement waits for the user's turn in the Playing phase, then pauses
                // briefly before dragging.
                _game.WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Playing, 10);
                _game.Do("wait 0.3");
                _game.Do("drag DraggableDeckCard UserCardPlayerController/HandControllers" + FreeHand(match, side));
                // The deal gave this side five cards, so after the nth placement it holds 5 + n,
                // ending at 25 after twenty placements.
                Assert.Equal(5 + placed, side.Hands.Sum(hand => hand.Count));
            }
            _game.WaitUntil(() => match.Mover == side && match.Phase == MatchPhase.Betting, 10);
            Assert.Contains("Level \"<color=#00E6FFFF>LEVEL</color> <color=#FFFFFFFF>0</color>\"", _game.Screen);
            // Raise, then the first buy-in button; this raise is the extra buy-in counted in the
            // reward below.
            _game.Do("click BettingController/RaiseButton/Button");
            _game.Do("click BuyInButtons0/Button/Button");
            _game.WaitUntil(() => _game.Screen.Contains("ResultText"), 40);

            var over = side.GameOver;
            var other = match.Other(side);
            // Counts the hands, out of Match.kHands, where the user's HandRank beats the
            // opponent's at the same index; a won draw adds one more to the score.
            var handsWon = Enumerable.Range(0, Match.kHands).Count(i => Rank(side.Hands[i]).CompareTo(Rank(other.Hands[i])) > 0);
            Assert.Equal(handsWon + (over.DrawResult != null && over.DrawResult.IsUserVictory ? 1 : 0), over.UserScore);
            Assert.Contains(string.Format("ScoreText \"{0} : {1}\"", over.UserScore, over.OpponentScore), _game.Screen);
            // the buy-ins and one buy-in raised and called
            Assert.Equal(over.IsVictory ? 4000 : 0, over.ChipReward);
            // Starting 10,000, minus the 1000 buy-in and the 1000 raise, plus 4000 on a win:
            // 12,000 if won, 8,000 if lost.
            Assert.Equal(10000 - 2000 + over.ChipReward, user.Person.Chips);
            Assert.Equal(1, user.Person.Level);
            // level 1 opens the first tournament
            _game.WaitUntil(() => _game.Screen.Contains("LevelUpWithTournamentWindowController"), 15);

            _game.Do("click LobbyButton/Button");
            _game.Do("wait 3");
            var lobby = _game.Screen;
            Assert.Contains(string.Format("Wallet \"<color=#00E6FFFF>$</color> {0:N0}\"", user.Person.Chips), lobby);
            Assert.Contains("Level \"LEVEL " + user.Person.Level + "\"", lobby);
            // Back in the lobby, the server has cleared the user's match and has received Quit.
            Assert.Null(user.Match);
            Assert.Contains(_game.Server.Received, r => r.Code == OperationCode.Quit);
        }

        [Fact]
        public void ForfeitAtTheTableLosesTheBuyInToTheOpponent()
        {
            var user = _game.EnterLobby("forfeiting");
            _game.Do("click PlayNowSubMenu/Button");
            _game.Do("click PlayButton/Button");
            _game.WaitUntil(() => user.Match != null && user.Match.Phase != MatchPhase.Created, 10);
            // The opponent is the player on the other side of the user's match.
            var opponent = user.Match.Other(user.Match.SideOf(user)).Player;
            var opponentChips = opponent.Person.Chips;

            _game.Do("click View/LobbyButton");
            _game.Do("click ConfirmButton");
            _game.Do("wait 3");

            Assert.Contains("ResultText \"YOU LOST\"", _game.Screen);
            // The user ends 500 below 10,000 while the opponent gains 1000, with a loss and a win
            // recorded.
            Assert.Equal(10000 - 500, user.Person.Chips);
            Assert.Equal(1, user.Person.Losses);
            Assert.Equal(opponentChips + 1000, opponent.Person.Chips);
            Assert.Equal(1, opponent.Person.Wins);
        }

        [Fact]
        public void FoldAtTheBettingTurnGivesThePotToTheOpponent()
        {
            // Zero move time lets the server opponent answer at once while PlaceUntil steps
            // frames.
            _game.Server.ServerMoveTime = TimeSpan.Zero;
            var user = SitAtTable();
            var match = user.Match;
            var side = match.SideOf(user);
            var opponent = match.Other(side).Player;
            var opponentChips = opponent.Person.Chips;

            PlaceUntil(side, () => match.Phase == MatchPhase.Betting && match.Mover == side);
            // Turn with hand 0 and the fold modifier as a Bet must succeed; Ready then lets the
            // round finish and the game-over arrive.
            Assert.True(NetworkTests.Run(PokerApp.Instance.Turn(0, AppConfig.GameConfig.FoldBetModifier, TurnType.Bet)).FinishedWithSuccess);
            NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Ready));

            // The last reported bet is the user's own fold.
            var fold = _bets.Last();
            Assert.True(fold.IsUserTurn);
            Assert.Equal(AppConfig.GameConfig.FoldBetModifier, fold.BetModifier);
            Assert.True(_gameOver.IsForfeit);
            Assert.False(_gameOver.IsVictory);
            Assert.Equal(0, _gameOver.ChipReward);
            Assert.Equal(10000 - 500, user.Person.Chips);
            Assert.Equal(opponentChips + 1000, opponent.Person.Chips);
            Assert.Equal(1, opponent.Person.Wins);
        }

        // the game's connection alone: logged in, at a quick-play table with the deal done and the turns started
        private ServerPlayer SitAtTable()
        {
            _game.Server.Register(AppModel.Instance.ServerUrl);
            NetworkTests.Connect();
            NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Login, new LoginMessage { PlayerId = "rules" }));
            // Handlers are attached after login and before Join so they catch this match's bets
            // and its end.
            PokerApp.Instance.BettingTurnFinished += _bets.Add;
            PokerApp.Instance.GameOver += over => _gameOver = over;
            // Joins quick play with a buy-in of 500; the two Ready calls then take the match past
            // the deal into its turns.
            NetworkTests.Run(PokerApp.Instance.Join(500));
            NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Ready));
            NetworkTests.Run(PokerApp.Instance.Execute(OperationCode.Ready));
            return _game.Server.FindPlayer("rules");
        }

        // the user places each card in his first hand with room in the row, until done
        private static void PlaceUntil(MatchSide side, Func<bool> done)
        {
            var match = side.Player.Match;
            // At most 1000 steps. On the user's placing turn the card goes to the free hand;
            // otherwise a frame runs so the server and app advance.
            for (int i = 0; i < 1000 && !done(); i++)
            {
                if (match.Mover == side && match.Phase == MatchPhase.Playing)
                {
                    NetworkTests.Run(PokerApp.Instance.Turn(FreeHand(match, side), 0, TurnType.Normal));
                }
                else
                {
                    Player.Frame();
                }
            }
            // Fails the test if the condition did not hold within the steps.
            Assert.True(done());
        }

        // the first hand of the side with room in this row
        internal static int FreeHand(Match match, MatchSide side)
        {
            // A hand with Count <= Row still lacks this row's card. For example, in row 2 with
            // counts 3, 2, 3 it returns 1; if every hand is full it returns -1.
            return Array.FindIndex(side.Hands, hand => hand.Count <= match.Row);
        }

        private static HandRank Rank(List<Card> hand)
        {
            // HandRank gets its own copy of the hand's cards.
            return new HandRank(hand.ToList());
        }

        // the deck that gives each side these hands (cards in row order) when both place in their first free hand
        internal static List<Card> DeckOf(string[] first, string[] second, params string[] drawCards)
        {
            // Splits each hand string on spaces into cards, giving hands[side][hand][row].
            var hands = new[] { first, second }.Select(side => side.Select(hand => hand.Split(' ').Select(CardOf).ToArray()).ToArray()).ToArray();
            var deck = new List<Card>();
            for (int row = 0; row < Match.kRows; row++)
            {
                for (int hand = 0; hand < Match.kHands; hand++)
                {
                    // Row by row and hand by hand, the first side's card then the second's. Row 0
                    // thus starts with both sides' hand-0 cards, then both hand-1 cards.
                    deck.Add(hands[0][hand][row]);
                    deck.Add(hands[1][hand][row]);
                }
            }
            // Cards drawn after all placements go at the end of the deck.
            deck.AddRange(drawCards.Select(CardOf));
            return deck;
        }

        // "10S": ten of spades
        private static Card CardOf(string text)
        {
            var numbers = new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
            // The last character picks the suit by its position in "SHDC", and the rest picks the
            // rank by its position in numbers; "10S" gives suit index 0 and rank index 8.
            return new Card((CardSuit)"SHDC".IndexOf(text[text.Length - 1]), (CardNumber)Array.IndexOf(numbers, text.Substring(0, text.Length - 1)));
        }
    }
}
