/*
 * Holds default texts for the ring selection view: tournament caption, wins and played labels,
 * count lines and the equip confirmation dialog.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class RingSelectionStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "{0} TOURNAMENT";
        [Field(1)]
        public String Wins = "Wins";
        [Field(2)]
        public String Played = "Played";
        /// <summary>
        /// Two arguments fill {0} and {1} in order; formatting 'Wins' and 3 with the plural form
        /// gives 'Wins 3 times'.
        /// </summary>
        [Field(3)]
        public String SingleTimeFormat = "{0} {1} time";
        [Field(4)]
        public String MultipleTimeFormat = "{0} {1} times";
        /// <summary>
        /// No field in this class uses number 5.
        /// </summary>
        [Field(6)]
        public String AddToAvatar = "add to avatar";
        [Field(7)]
        public String VerificationWindowCaption = "RING SELECTION";
        [Field(8)]
        public String VerificationWindowText = "Do you want to use this item on your avatar?";
        [Field(9)]
        public String VerificationWindowOkButton = "OK";
        [Field(10)]
        public String VerificationWindowCancelButton = "CANCEL";
    }
}
