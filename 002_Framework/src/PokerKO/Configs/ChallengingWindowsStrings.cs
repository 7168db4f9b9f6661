/*
 * Holds default texts for the windows shown while challenging other players: notices for offline
 * or absent targets, and waiting and declined views for one or several opponents. Each window gets
 * its own caption field even though every caption defaults to the same text, so one caption can
 * change without touching the others.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class ChallengingWindowsStrings : TransferObject
    {
        /// <summary>
        /// Field numbers run from 0 to 17 in declaration order, with none repeated.
        /// </summary>
        [Field(0)]
        public String ChallengingSingleOfflineWindowCaption = "CHALLENGING";
        [Field(1)]
        public String ChallengingSingleOfflineWindowText = "User if offline. Challenge is redirected to his inbox.";
        [Field(2)]
        public String ChallengingNobodyWindowCaption = "CHALLENGING";
        [Field(3)]
        public String ChallengingNobodyWindowText = "To initiate a game now, challenge one of the online players.";
        [Field(4)]
        public String ChallengingMultipleOfflineWindowCaption = "CHALLENGING";
        [Field(5)]
        public String ChallengingMultipleOfflineWindowText = "Challenge notifications have been sent to all offline players. To initiate a game now, challenge one of the online players.";
        [Field(6)]
        public String ChallengingSinglePlayerWindowCaption = "CHALLENGING";
        /// <summary>
        /// Despite the Format suffix, the default is plain text with no placeholder, so formatting
        /// it with any arguments returns it unchanged.
        /// </summary>
        [Field(7)]
        public String ChallengingSinglePlayerWindowMessageFormat = "challenging for a game";
        [Field(8)]
        public String ChallengingSinglePlayerWindowMessageDescription = "Awaiting for opponent's response to a challenge";
        [Field(9)]
        public String ChallengingSinglePlayerDeclineWindowCaption = "CHALLENGING";
        [Field(10)]
        public String ChallengingSinglePlayerDeclineWindowMessageFormat = "declined challenging for a game";
        [Field(11)]
        public String ChallengingSinglePlayerDeclineWindowMessageDescription = "Player has declined your challenge";
        [Field(12)]
        public String ChallengingMultiplePlayersWindowCaption = "CHALLENGING";
        [Field(13)]
        public String ChallengingMultiplePlayersWindowMessageFormat = "challenging opponents";
        /// <summary>
        /// Same default as the single-player description at field 8, kept as a separate field so
        /// the two views can differ.
        /// </summary>
        [Field(14)]
        public String ChallengingMultiplePlayersWindowMessageDescription = "Awaiting for opponent's response to a challenge";
        [Field(15)]
        public String ChallengingMultiplePlayersDeclineWindowCaption = "CHALLENGING";
        [Field(16)]
        public String ChallengingMultiplePlayersDeclineWindowMessageFormat = "challenge declined";
        [Field(17)]
        public String ChallengingMultiplePlayersDeclineWindowMessageDescription = "All players have declined your challenge";
    }
}
