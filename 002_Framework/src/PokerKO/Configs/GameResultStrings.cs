/*
 * Holds default texts for the post-game result screen: outcome captions, navigation buttons, the
 * table/result switch, joker counts, replay requests and the insufficient chips prompt.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class GameResultStrings : TransferObject
    {
        [Field(0)]
        public String LossCaption = "YOU LOST";
        [Field(1)]
        public String WinCaption = "YOU WON";
        [Field(2)]
        public String PerfectWinCaption = "PERFECT WIN!";
        [Field(3)]
        public String GameResultButton = "RESULTS";
        [Field(4)]
        public String PlayAgainButton = "PLAY AGAIN";
        [Field(5)]
        public String LobbyButton = "LOBBY";
        [Field(6)]
        public String Share = "Share result";
        [Field(7)]
        public String HighestHand = "Highest hand";
        /// <summary>
        /// The two switch labels cross over: the ResultState field holds TABLE and the TableState
        /// field holds RESULT.
        /// </summary>
        [Field(8)]
        public String TableResultSwitchResultState = "TABLE";
        [Field(9)]
        public String TableResultSwitchTableState = "RESULT";
        [Field(10)]
        public String TournamentTreeLoadingInProgress = "loading...";

        /// <summary>
        /// Singular and plural forms are separate fields: formatting 1 with the first gives '1
        /// JOKER', and formatting 3 with the second gives '3 JOKERS'.
        /// </summary>
        [Field(11)]
        public String SingleJokerFormat = "{0} JOKER";
        [Field(12)]
        public String MultipleJokerFormat = "{0} JOKERS";

        [Field(13)]
        public String OpponentPlayAgainRequestText = "Wants to play again";
        /// <summary>
        /// Takes the buy-in amount; with 100 it reads 'Wants to replay for 100 Buy In'.
        /// </summary>
        [Field(14)]
        public String OpponentPlayAgainWithBetRequestText = "Wants to replay for {0} Buy In";

        [Field(15)]
        public String InsufficientChipsPlayAgainTitle = "INSUFFICIENT CHIPS";
        [Field(16)]
        public String InsufficientChipsPlayAgainDescription = "You have insufficient chips to play again. Enter store?";
    }
}
