/*
 * Holds default texts for the tournament scene: a caption with the tournament name, player count,
 * prize label, forfeit confirmation, waiting notices and the game result score.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class TournamentSceneStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "{0} TOURNAMENT";
        /// <summary>
        /// With 16 it reads '16 PLAYERS'.
        /// </summary>
        [Field(1)]
        public String PlayerCount = "{0} PLAYERS";
        [Field(2)]
        public String FirstPrize = "1st Prize";
        [Field(3)]
        public String TournamentForfeitWindowTitle = "TOURNAMENT FORFEITING";
        [Field(4)]
        public String TournamentForfeitWindowDescription = "Are you sure that you want to forfeit the tournament?";
        [Field(5)]
        public String TournamentForfeitWindowOkButton = "OK" ;
        [Field(6)]
        public String TournamentForfeitWindowCancelButton = "CANCEL" ;
        /// <summary>
        /// Lower-case waiting texts ending in an ellipsis; none of them take arguments.
        /// </summary>
        [Field(7)]
        public String GameStartInProgress = "game start in progress...";
        [Field(8)]
        public String WaitingForOpponent = "waiting for opponent...";
        [Field(9)]
        public String WaitingForPlayersText = "waiting for players...";
        /// <summary>
        /// Two placeholders; with 3 and 1 it reads 'WIN 3:1'.
        /// </summary>
        [Field(10)]
        public String GameResultFormat = "WIN {0}:{1}";
    }
}
