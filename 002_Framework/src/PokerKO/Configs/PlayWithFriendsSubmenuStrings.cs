/*
 * Holds default labels for the play-with-friends submenu: caption, search, bulk selection and the
 * challenge button, each tagged with a distinct Field number.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class PlayWithFriendsSubmenuStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "PLAY vs. FRIENDS";
        [Field(1)]
        public String Search = "SEARCH";
        [Field(2)]
        public String SelectAll = "SELECT ALL";
        [Field(3)]
        public String UnSelectAll = "UNSELECT ALL";
        [Field(4)]
        public String Challenge = "CHALLENGE";
    }
}
