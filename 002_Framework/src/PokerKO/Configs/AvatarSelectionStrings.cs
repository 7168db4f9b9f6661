/*
 * Holds the default English labels for the avatar selection screen and its confirmation dialog,
 * each a public string field tagged with a distinct Field number.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class AvatarSelectionStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "AVATAR SELECTION";
        [Field(1)]
        public String VerificationWindowCaption = "AVATAR SELECTION";
        [Field(2)]
        public String VerificationWindowText = "Are you sure that you want to equip this avatar?";
        [Field(3)]
        public String VerificationWindowOkButton = "OK";
        [Field(4)]
        public String VerificationWindowCancelButton = "CANCEL";
    }
}
