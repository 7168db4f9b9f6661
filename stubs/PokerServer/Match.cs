// Stand-in for the game's server: one match at a table between two players, its state and its rules.
// A side the server plays for (ServerPlayer.IsServerPlayed) moves by itself; a side with a client moves by its
// operations, and its turns time out as skips (also while its client is away). The deck is handed in, in the order
// the cards are drawn: row 0 dealt alternately from the first side, then one card a turn, then a tie's draw cards.
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Chat;
using PokerKO.Net.Messages.Joker;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.Net.Messages.Turn;
using PokerKO.TO;
using SyroLio.Extentions;

namespace PokerKO.Server
{
    public enum MatchPhase
    {
        // GameCreated sent: the deal waits for each client's first Ready
        Created,
        // row 0 dealt: the turns wait for each client's second Ready
        Dealt,
        Playing,
        Betting,
        // scored: each client gets its GameOver (at its last Ready, or at once after a forfeit)
        Over
    }

    public sealed class MatchSide
    {
        public MatchSide(ServerPlayer player)
        {
            Player = player;
            Hands = Enumerable.Range(0, Match.kHands).Select(i => new List<Card>()).ToArray();
        }

        public ServerPlayer Player { get; private set; }

        // the cards of each hand in the order placed: card i lies in row i
        public List<Card>[] Hands { get; private set; }

        public int ReadyCount { get; set; }

        // chips put in by bets, in buy-ins
        public int Bet { get; set; }

        public bool HasBet { get; set; }

        // turns the server played for the side's client when its time ran out
        public int Skips { get; set; }

        public bool WantsReplay { get; set; }

        // this side's result, once the match is over
        public GameOverMessage GameOver { get; set; }
    }

    public sealed class Match
    {
        public const int kHands = AppConfig.GameConfig.MaxHands;
        public const int kRows = AppConfig.GameConfig.MaxCardsInHand;
        public const int kFold = AppConfig.GameConfig.FoldBetModifier;
        public const int kJokersForPerfectWin = 1;
        // "If you skip another turn, you lose" (GameSceneStrings.SkipTurnWarningText)
        public const int kSkipsAllowed = 1;
        // what the client shows of a closed row's card of the opponent
        public static readonly Card kHiddenCard = new Card(CardSuit.Clubs, CardNumber.Two);
        private const int kLastTurn = 2 * kHands * (kRows - 1);
        // the bets a betting turn offers, in buy-ins
        public static readonly int[] kBetModifiers = { 1, 2, 3, 4, 5 };
        private static readonly TimeSpan kTurnGrace = TimeSpan.FromSeconds(1);

        private readonly PokerServer _server;
        private readonly Queue<Card> _deck;
        private DateTime _turnStartTime;

        public Match(PokerServer server, GameType type, int buyIn, int[] closedRows, ServerPlayer first, ServerPlayer second, IEnumerable<Card> deck)
        {
            _server = server;
            _deck = new Queue<Card>(deck);
            BuyIn = buyIn;
            Info = new GameInfo { Id = Guid.NewGuid().ToString("N"), Type = type, FirstTurnPlayerId = first.Person.Id, ClosedRowsIndexArray = closedRows };
            Sides = new[] { new MatchSide(first), new MatchSide(second) };
        }

        // the 52 cards in a random order
        public static List<Card> ShuffledDeck(Random random)
        {
            return Enum.GetValues(typeof(CardSuit)).Cast<CardSuit>()
                .SelectMany(suit => Enum.GetValues(typeof(CardNumber)).Cast<CardNumber>().Select(number => new Card(suit, number)))
                .OrderBy(card => random.Next())
                .ToList();
        }

        #region State

        public GameInfo Info { get; private set; }

        public int BuyIn { get; private set; }

        // the first side moves first
        public MatchSide[] Sides { get; private set; }

        public MatchPhase Phase { get; private set; }

        // cards placed after the deal (20 a side)
        public int Turns { get; private set; }

        // the row the cards go to now
        public int Row
        {
            get { return Turns / (2 * kHands) + 1; }
        }

        // the side to move, null between turns
        public MatchSide Mover { get; private set; }

        // the card the mover places
        public Card UpcomingCard { get; private set; }

        public DateTime TurnEndTime { get; private set; }

        // the buy-ins and bets of both sides
        public int Pot { get; private set; }

        public bool IsOver
        {
            get { return Phase == MatchPhase.Over; }
        }

        // the tutorial's turns last PokerServer.TutorialTurnTime, a skipped turn never loses, and its result brings a
        // player of level 0 to level 1
        public bool IsTutorial
        {
            get { return Info.Type == GameType.Tutorial; }
        }

        public MatchSide SideOf(ServerPlayer player)
        {
            return Sides.FirstOrDefault(side => side.Player == player);
        }

        public MatchSide Other(MatchSide side)
        {
            return side == Sides[0] ? Sides[1] : Sides[0];
        }

        // the turn as that side sees it
        public TurnWaitMessage TurnWaitFor(MatchSide side)
        {
            var isBetting = Phase == MatchPhase.Betting;
            return new TurnWaitMessage
            {
                IsUserTurn = side == Mover,
                UpcomingStateType = isBetting ? UpcomingStateType.BettingTurn : UpcomingStateType.NormalTurn,
                BetModifiers = isBetting && side == Mover ? BetModifiers(side) : new int[0],
                TurnEndTime = TurnEndTime.ToUnixTimestamp()
            };
        }

        // the raises the side can make: what it and the other side can pay
        public int[] BetModifiers(MatchSide side)
        {
            var other = Other(side);
            var call = Math.Max(0, other.Bet - side.Bet);
            return kBetModifiers.Where(m => (call + m) * BuyIn <= side.Player.Person.Chips && m * BuyIn <= other.Player.Person.Chips).ToArray();
        }

        public bool IsClosed(int row)
        {
            return Info.ClosedRowsIndexArray.Contains(row);
        }

        // the card as a side sees it: in a closed row its own face down, the opponent's a placeholder
        public Card Shown(Card card, int row, bool isOwn)
        {
            var shown = new Card(IsClosed(row) && !isOwn ? kHiddenCard : card);
            shown.IsOpen = !IsClosed(row);
            return shown;
        }

        #endregion

        #region Moves

        // takes the buy-ins and seats the players
        public void Start()
        {
            foreach (var side in Sides)
            {
                _server.SendEvent(side.Player, EventCode.GameCreated, new GameCreatedMessage(Info, Other(side).Player.Person, side.Player.Person, BuyIn, 0));
                side.Player.Person.Chips -= BuyIn;
                side.Player.Match = this;
                Pot += BuyIn;
            }
        }

        public void Ready(ServerPlayer player)
        {
            var side = SideOf(player);
            // the first Ready asks for the deal, the second for the turns, the last for the result
            if (!IsOver && !(Phase == MatchPhase.Created && side.ReadyCount == 0) && !(Phase == MatchPhase.Dealt && side.ReadyCount == 1))
            {
                throw Refused("not ready for that now");
            }
            side.ReadyCount++;
            if (IsOver)
            {
                _server.SendEvent(player, EventCode.GameOver, side.GameOver);
            }
            Advance();
        }

        // a client back at the table (GetGame) goes on from the match's state, without the Readys it missed
        public void Rejoin(ServerPlayer player)
        {
            var side = SideOf(player);
            side.ReadyCount = Math.Max(side.ReadyCount, 2);
            Advance();
        }

        public void Place(ServerPlayer player, int hand)
        {
            var side = SideOf(player);
            if (Phase != MatchPhase.Playing || side != Mover || hand < 0 || hand >= kHands || side.Hands[hand].Count > Row)
            {
                throw Refused("no card for hand " + hand + " now");
            }
            Place(side, hand, false);
        }

        // -1 folds, 0 checks or calls, more raises by that many buy-ins
        public void Bet(ServerPlayer player, int modifier)
        {
            var side = SideOf(player);
            if (Phase != MatchPhase.Betting || side != Mover || (modifier != kFold && modifier != 0 && !BetModifiers(side).Contains(modifier)))
            {
                throw Refused("no bet of " + modifier + " now");
            }
            Bet(side, modifier, false);
        }

        public void Forfeit(ServerPlayer player)
        {
            if (IsOver)
            {
                throw Refused("the match is over");
            }
            var side = SideOf(player);
            Finish(side);
            foreach (var each in Sides)
            {
                _server.SendEvent(each.Player, EventCode.GameOver, each.GameOver);
            }
        }

        // a joker shows the player one hidden card of the opponent
        public void Reveal(ServerPlayer player, JokerMessage joker)
        {
            var side = SideOf(player);
            var hand = joker.HandIndex >= 0 && joker.HandIndex < kHands ? Other(side).Hands[joker.HandIndex] : null;
            if (IsOver || hand == null || joker.CardIndex < 0 || joker.CardIndex >= hand.Count || !IsClosed(joker.CardIndex) || side.Player.Person.Jokers <= 0)
            {
                throw Refused("no hidden card to reveal there");
            }
            side.Player.Person.Jokers--;
            _server.SendEvent(player, EventCode.Joker, Revealed(Other(side), joker.HandIndex, joker.CardIndex));
        }

        // a client's message goes to the other client; the server's player answers a phrase with thanks and a smiley with its like
        public void Chat(ServerPlayer player, GameChatMessage message)
        {
            var other = Other(SideOf(player)).Player;
            if (!other.IsServerPlayed)
            {
                _server.SendEvent(other, EventCode.ChatMessage, message);
                return;
            }
            var type = message.ChatPhraseType;
            var answer = message.IsChatPhrase
                ? new GameChatMessage(type == ChatPhraseType.GoodLuck || type == ChatPhraseType.GoodGame ? type : ChatPhraseType.Thanks)
                : new GameChatMessage(message.SmileyFaceType);
            _server.SendEvent(player, EventCode.ChatMessage, answer);
        }

        // true when every side asked for another match (the server's players always agree); the other client is asked
        public bool PlayAgain(ServerPlayer player)
        {
            var side = SideOf(player);
            if (!IsOver)
            {
                throw Refused("the match is not over");
            }
            side.WantsReplay = true;
            var other = Other(side);
            if (!other.Player.IsServerPlayed && !other.WantsReplay)
            {
                _server.SendEvent(other.Player, EventCode.PlayAgain, new RemoveGameChallengeMessage(Info.Id));
            }
            return Sides.All(each => each.WantsReplay || each.Player.IsServerPlayed);
        }

        // the server's clock: deals and starts when every client is ready, moves for the server's players, skips
        // a client's turn that ran out
        public void Service()
        {
            Advance();
            if (Mover == null)
            {
                return;
            }
            var isServerPlayed = Mover.Player.IsServerPlayed;
            if (_server.Now >= (isServerPlayed ? _turnStartTime + _server.ServerMoveTime : TurnEndTime + kTurnGrace))
            {
                if (Phase == MatchPhase.Playing && !isServerPlayed && !IsTutorial && ++Mover.Skips > kSkipsAllowed)
                {
                    Forfeit(Mover.Player);
                }
                else if (Phase == MatchPhase.Playing)
                {
                    Place(Mover, Array.FindIndex(Mover.Hands, hand => hand.Count <= Row), !isServerPlayed);
                }
                else
                {
                    Bet(Mover, 0, !isServerPlayed);
                }
            }
        }

        #endregion

        private static OperationException Refused(string why)
        {
            return new OperationException(PokerReturnCode.InvalidGameId, why);
        }

        private void Advance()
        {
            if (Phase == MatchPhase.Created && IsEveryoneReady(1))
            {
                Deal();
            }
            if (Phase == MatchPhase.Dealt && IsEveryoneReady(2))
            {
                NextTurn();
            }
        }

        // a side away (offline) doesn't hold the match up
        private bool IsEveryoneReady(int count)
        {
            return Sides.All(side => side.Player.IsServerPlayed || !side.Player.IsOnline || side.ReadyCount >= count);
        }

        private void Deal()
        {
            for (int i = 0; i < 2 * kHands; i++)
            {
                Sides[i % 2].Hands[i / 2].Add(_deck.Dequeue());
            }
            Phase = MatchPhase.Dealt;
            foreach (var side in Sides)
            {
                _server.SendEvent(side.Player, EventCode.Dealing, new DealingMessage
                {
                    PlayerCards = side.Hands.Select(hand => Shown(hand[0], 0, true)).ToArray(),
                    OpponentCards = Other(side).Hands.Select(hand => Shown(hand[0], 0, false)).ToArray(),
                    PlayerWins = side.Player.Wins(Other(side).Player),
                    OpponentWins = Other(side).Player.Wins(side.Player)
                });
            }
        }

        private void StartTurn(MatchSide mover)
        {
            Mover = mover;
            _turnStartTime = _server.Now;
            TurnEndTime = _turnStartTime + (IsTutorial ? _server.TutorialTurnTime : _server.TurnTime);
        }

        private void NextTurn()
        {
            if (Turns == kLastTurn)
            {
                if (BuyIn > 0)
                {
                    Phase = MatchPhase.Betting;
                    BetTurn(Sides[0]);
                }
                else
                {
                    Finish(null);
                }
                return;
            }
            Phase = MatchPhase.Playing;
            StartTurn(Sides[Turns % 2]);
            UpcomingCard = _deck.Dequeue();
            foreach (var side in Sides)
            {
                var isOwn = side == Mover;
                var card = Shown(UpcomingCard, Row, isOwn);
                _server.SendEvent(side.Player, EventCode.DeckCards, new DeckCardsMessage { PlayerCard = isOwn ? card : null, OpponentCard = isOwn ? null : card });
                _server.SendEvent(side.Player, EventCode.TurnWait, TurnWaitFor(side));
            }
        }

        private void Place(MatchSide side, int hand, bool isSkip)
        {
            side.Hands[hand].Add(UpcomingCard);
            UpcomingCard = null;
            Mover = null;
            Turns++;
            var isShowDown = Turns == kLastTurn && BuyIn == 0;
            foreach (var each in Sides)
            {
                _server.SendEvent(each.Player, EventCode.Turn, new HandTurnResponseMessage(each == side, isShowDown, isSkip, hand, TurnType.Normal));
            }
            NextTurn();
        }

        private void BetTurn(MatchSide side)
        {
            StartTurn(side);
            foreach (var each in Sides)
            {
                _server.SendEvent(each.Player, EventCode.TurnWait, TurnWaitFor(each));
            }
        }

        private void Bet(MatchSide side, int modifier, bool isSkip)
        {
            Mover = null;
            var other = Other(side);
            var put = modifier == kFold ? kFold : Math.Max(0, other.Bet - side.Bet) + modifier;
            var isFinal = modifier != kFold && other.HasBet && side.Bet + put == other.Bet;
            if (modifier != kFold)
            {
                side.Bet += put;
                side.HasBet = true;
                side.Player.Person.Chips -= put * BuyIn;
                Pot += put * BuyIn;
            }
            foreach (var each in Sides)
            {
                _server.SendEvent(each.Player, EventCode.Bet, new BettingTurnResponseMessage(each == side, isFinal, isSkip, put, isFinal));
            }
            if (modifier == kFold || isFinal)
            {
                Finish(modifier == kFold ? side : null);
            }
            else
            {
                BetTurn(other);
            }
        }

        // scores the showdown with the game's HandRank (or gives the match to the other side of one who gave up),
        // pays the pot and rewards both players
        private void Finish(MatchSide gaveUp)
        {
            Phase = MatchPhase.Over;
            Mover = null;
            var ranks = gaveUp == null ? Sides.Select(side => side.Hands.Select(hand => new HandRank(hand.ToList())).ToArray()).ToArray() : null;
            var handsWon = new int[2];
            for (int i = 0; ranks != null && i < kHands; i++)
            {
                var result = ranks[0][i].CompareTo(ranks[1][i]);
                if (result != 0)
                {
                    handsWon[result > 0 ? 0 : 1]++;
                }
            }
            var scores = (int[])handsWon.Clone();
            Card[] drawCards = null;
            if (ranks != null && scores[0] == scores[1])
            {
                drawCards = new[] { _deck.Dequeue(), _deck.Dequeue() };
                scores[drawCards[0].CompareTo(drawCards[1]) > 0 || (drawCards[0].Number == drawCards[1].Number && drawCards[0].Suit < drawCards[1].Suit) ? 0 : 1]++;
            }
            var winner = gaveUp != null ? Other(gaveUp) : Sides[scores[0] > scores[1] ? 0 : 1];
            winner.Player.WinsAgainst[Other(winner).Player.Person.Id] = winner.Player.Wins(Other(winner).Player) + 1;
            for (int i = 0; i < 2; i++)
            {
                var side = Sides[i];
                var isWinner = side == winner;
                var isPerfect = isWinner && handsWon[i] == kHands;
                var config = _server.ExperienceConfig;
                var person = side.Player.Person;
                var chips = isWinner ? Pot : 0;
                var jokers = isPerfect ? kJokersForPerfectWin : 0;
                var experience = BuyIn / config.BuyInChipsPerExperiencePoint + (isPerfect ? config.ExperienceForPerfectWin : 0)
                    + (ranks == null ? 0 : ranks[i].Sum(rank => config.ExperiencePerHand.TryGetValue(rank.Type, out var points) ? points : 0));
                if (IsTutorial && person.Level == 0)
                {
                    experience = Math.Max(experience, config.GetLevelUpExperience(0) - person.Experience);
                }

                person.Chips += chips;
                person.Jokers += jokers;
                _server.AddExperience(person, experience);
                person.Wins += isWinner ? 1 : 0;
                person.Losses += isWinner ? 0 : 1;
                person.CurrentConsecutiveWins = isWinner ? person.CurrentConsecutiveWins + 1 : 0;
                person.ConsecutiveWins = Math.Max(person.ConsecutiveWins, person.CurrentConsecutiveWins);
                person.PerfectWins += isPerfect ? 1 : 0;
                person.PerfectLosses += !isWinner && handsWon[1 - i] == kHands ? 1 : 0;
                person.HandsWon += handsWon[i];
                person.HandsLost += handsWon[1 - i];
                person.HighestWin = Math.Max(person.HighestWin, chips);
                person.TotalChipsWon += chips;
                var highest = ranks == null ? new HandRank() : ranks[i].Max();
                if (ranks != null && (person.HighestHand == null || person.HighestHand.Numbers == 0 || highest.CompareTo(HandRankTO.Convert(person.HighestHand)) > 0))
                {
                    person.HighestHand = new HandRankTO(highest);
                }

                side.GameOver = new GameOverMessage
                {
                    UserScore = scores[i],
                    OpponentScore = scores[1 - i],
                    ChipReward = chips,
                    JokerReward = jokers,
                    ExperiencePoints = experience,
                    IsForfeit = side == gaveUp,
                    IsEnemyForfeit = Other(side) == gaveUp,
                    UserHighestHand = new HandRankTO(highest),
                    OpponentHighestHand = new HandRankTO(ranks == null ? new HandRank() : ranks[1 - i].Max()),
                    Person = person,
                    Cards = ranks == null ? new RevealedCard[0] : HiddenCards(Other(side)),
                    DrawResult = drawCards == null ? null : new DrawResult { Player = drawCards[i], Opponent = drawCards[1 - i], IsUserVictory = isWinner }
                };
            }
        }

        // the closed rows' cards of that side, face up
        private RevealedCard[] HiddenCards(MatchSide side)
        {
            return Enumerable.Range(0, kHands)
                .SelectMany(hand => Info.ClosedRowsIndexArray.Where(row => row < side.Hands[hand].Count)
                    .Select(row => Revealed(side, hand, row)))
                .ToArray();
        }

        private static RevealedCard Revealed(MatchSide side, int hand, int row)
        {
            return new RevealedCard(new Card(side.Hands[hand][row]) { IsOpen = true }, hand, row);
        }
    }
}
