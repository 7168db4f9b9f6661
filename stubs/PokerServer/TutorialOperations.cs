// Stand-in for the game's server: the tutorial, a new player's first match (the lobby's QUICK PLAY, and again the
// settings' TUTORIAL) against a stand-in opponent, dealt as the client's TutorialManager teaches it.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        // the tutorial's hands (TutorialManager.PopulateTutorialHands), card i in row i; a card of them goes only to its
        // own hand on the client
        private static readonly Dictionary<int, Card[]> kTutorialHands = new Dictionary<int, Card[]>
        {
            { 0, new[] { new Card(CardSuit.Hearts, CardNumber.Queen), new Card(CardSuit.Clubs, CardNumber.Queen), new Card(CardSuit.Spades, CardNumber.Queen) } },
            { 2, new[] { new Card(CardSuit.Hearts, CardNumber.Five), new Card(CardSuit.Clubs, CardNumber.Six), new Card(CardSuit.Hearts, CardNumber.Seven), new Card(CardSuit.Spades, CardNumber.Eight), new Card(CardSuit.Hearts, CardNumber.Nine) } },
            { 4, new[] { new Card(CardSuit.Clubs, CardNumber.Ace), new Card(CardSuit.Clubs, CardNumber.Ten), new Card(CardSuit.Clubs, CardNumber.Jack), new Card(CardSuit.Clubs, CardNumber.Two), new Card(CardSuit.Clubs, CardNumber.King) } }
        };
        // the hands the tutorial's steps point at, in their order (three of a kind, flush, straight)
        private static readonly int[] kTutorialStepHands = { 0, 4, 2 };

        private void AddTutorialOperations()
        {
            TutorialTurnTime = TimeSpan.FromSeconds(AppConfig.GameConfig.MaxTutorialTurnDuration);

            _handlers[OperationCode.JoinToTutorial] = JoinToTutorial;
            // the settings' TUTORIAL: the tutorial again
            _handlers[OperationCode.QuitTutorial] = JoinToTutorial;
        }

        #region Settings

        // how long a client has for a tutorial turn (as long as the client's tutorial shows it) before the server skips it
        public TimeSpan TutorialTurnTime { get; set; }

        #endregion

        // a tutorial game, the player first, against a stand-in opponent
        private NetworkMessage JoinToTutorial(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            if (player.Match != null && !player.Match.IsOver)
            {
                throw new OperationException(PokerReturnCode.InvalidGameId, "already at a table");
            }
            StartMatch(GameType.Tutorial, 0, kQuickPlayClosedRows, player, CreateOpponent(player.Person, 0), TutorialDeck());
            return null;
        }

        // the deck in the order the match draws it (row 0 hand by hand, then a card a turn, the player first): the player
        // gets the tutorial hands' cards one a row, first in each row in the steps' order, then cards of a shuffle; the
        // opponent (who fills his first free hand) gets cards of the shuffle that make no hand of three of a kind or
        // better, so the tutorial's hands win
        private List<Card> TutorialDeck()
        {
            var tutorialCards = kTutorialHands.Values.SelectMany(cards => cards).ToList();
            List<Card> rest;
            do
            {
                rest = Match.ShuffledDeck(_random).Where(card => !tutorialCards.Any(card.IsEqualTo)).ToList();
            }
            while (Enumerable.Range(0, Match.kHands).Any(hand => new HandRank(Enumerable.Range(0, Match.kRows)
                .Select(row => rest[row * Match.kHands + hand]).ToList()).Type >= HandRankType.ThreeOfKind));

            var others = new Queue<Card>(rest.Skip(Match.kRows * Match.kHands));
            var deck = new List<Card>();
            for (int row = 0; row < Match.kRows; row++)
            {
                var playerCards = row == 0
                    ? Enumerable.Range(0, Match.kHands).Select(hand => TutorialCard(hand, row) ?? others.Dequeue()).ToList()
                    : kTutorialStepHands.Select(hand => TutorialCard(hand, row)).Where(card => card != null).ToList();
                while (playerCards.Count < Match.kHands)
                {
                    playerCards.Add(others.Dequeue());
                }
                for (int i = 0; i < Match.kHands; i++)
                {
                    deck.Add(playerCards[i]);
                    deck.Add(rest[row * Match.kHands + i]);
                }
            }
            deck.AddRange(others);
            return deck;
        }

        // the tutorial hand's card of that row, null if it has none there
        private static Card TutorialCard(int hand, int row)
        {
            Card[] cards;
            return kTutorialHands.TryGetValue(hand, out cards) && row < cards.Length ? cards[row] : null;
        }
    }
}
