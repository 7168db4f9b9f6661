/*
 * Snapshot of one game's state: buy-in, opponent and opponent type, both sides' hands, upcoming
 * cards, game info, remaining turn time, plus a pending turn and a final result when present.
 */
using PokerKO;
using PokerKO.Domain;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Turn;

namespace PokerKO.Net.Messages.GetGame
{
    public sealed class GetGameResponseMessage : NetworkMessage
    {
        [Field(1)]
        public int BuyIn;

        [Field(2)]
        public Person Opponent;

        [Field(3)]
        public Hand[] OpponentHands;

        [Field(4)]
        public Hand[] Hands;

        [Field(5)]
        public TurnWaitMessage TurnWait;

        [Field(6)]
        public GameOverMessage GameOver;

        [Field(7)]
        public int RemainingTurnTime;

        [Field(8)]
        public Card UpcomingCard;

        [Field(9)]
        public Card UpcomingOpponentCard;

        [Field(10)]
        public GameInfo GameInfo;

        [Field(11)]
        public int OpponentType;


        public GetGameResponseMessage()
        {

        }
        /// <summary>
        /// True whenever TurnWait is set. For example, TurnWait null with GameOver set gives IsTurn
        /// false and IsGameOver true, and both can be true if both messages are set.
        /// </summary>
        public bool IsTurn
        {
            get { return TurnWait != null; }
        }

        public bool IsGameOver
        {
            get { return GameOver != null; }
        }
    }
}
