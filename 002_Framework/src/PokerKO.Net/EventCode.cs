/*
 * Event codes as bytes with explicit values 0 to 22, so each code keeps its number even if members
 * are reordered.
 */
namespace PokerKO.Net
{
    public enum EventCode : byte
    {
        Leave = 0,
        Join = 1,
        GameCreated = 2,
        Terminate = 3,
        GameOver = 4,
        Error = 5,
        Dealing = 6,
        DeckCards = 7,
        TurnWait = 8,
        Turn = 9,
        PlayAgain = 10,
        ChatMessage = 11,
        Bet = 12,
        Joker = 13,
        Challenge = 14,
        TournamentUpdate = 15,
        TournamentFinish = 16,
        MatchFinish = 17,
        TournamentStart = 18,
        Decline = 19,
        GiftReceived = 20,
        InAppPurchaseConfirmed = 21,
        /// <summary>
        /// A new code needs a value not yet taken; 23 is the next free one.
        /// </summary>
        MatchStart = 22,
    }
}
