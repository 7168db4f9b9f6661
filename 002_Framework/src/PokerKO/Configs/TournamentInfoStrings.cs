/*
 * Holds default texts for the tournament info screen: caption, ring tips, top players and prize
 * labels, play and store buttons, player count and the joining notice.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class TournamentInfoStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "{0} TOURNAMENT";
        [Field(1)]
        public String TournamentInfo = "TOURNAMENT INFO";
        /// <summary>
        /// Singular and plural tips are separate fields; with 1, the first reads 'Win the
        /// tournament 1 time to get the ring', and with 3, the second reads 'Win the tournament 3
        /// times to get the ring'.
        /// </summary>
        [Field(2)]
        public String SingleVictoryRingsTip = "Win the tournament {0} time to get the ring";
        [Field(3)]
        public String MultipleVictoriesRingsTip = "Win the tournament {0} times to get the ring";
        [Field(4)]
        public String AllRingsUnlocked = "You have won all the rings!";
        [Field(5)]
        public String TopPlayers = "TOP PLAYERS";
        [Field(6)]
        public String FirstPrize = "1st Prize";
        [Field(7)]
        public String PlayButton = "PLAY";
        [Field(8)]
        public String BuyIn = "Buy in {0}";
        [Field(9)]
        public String StoreButton = "GET CHIPS";
        [Field(10)]
        public String TournamentPlayerCount = "{0} PLAYERS";
        [Field(11)]
        public String JoiningTournamentCaption = "JOINING TOURNAMENT";
        [Field(12)]
        public String JoiningTournamentText = "LOOKING FOR TOURNAMENT...";
    }
}
