/*
 * Holds default texts for the tournament result screen: outcome captions, prize and buy-in lines,
 * buttons, the ring award, the knockout opponents list and per-opponent scores.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class TournamentResultStrings : TransferObject
    {
        [Field(0)]
        public String LossCaption = "YOU LOSE {0} TOURNAMENT";
        [Field(1)]
        public String WinCaption = "YOU WON {0} TOURNAMENT";
        [Field(2)]
        public String TournamentFirstPrize = "1st Prize";
        [Field(3)]
        public String BuyIn = "Buy in {0}";
        [Field(4)]
        public String PlayAgainButtonText = "PLAY AGAIN";
        [Field(5)]
        public String LobbyButtonText = "LOBBY";
        [Field(6)]
        public String RingsIsYours = "{0} RING IS YOURS";
        [Field(7)]
        public String KnockoutOpponents = "KNOCKOUT OPPONENTS";
        [Field(8)]
        public String Share = "Share result";
        /// <summary>
        /// Two placeholders filled in order; with 3 and 2 it reads 'YOU WIN 3:2', and the loss text
        /// likewise reads 'YOU LOSE 3:2'.
        /// </summary>
        [Field(9)]
        public String KnockoutOpponentWin = "YOU WIN {0}:{1}";
        [Field(10)]
        public String KnockoutOpponentLoss = "YOU LOSE {0}:{1}";
    }
}
