/*
 * Holds default labels for the friends submenu: search, bulk selection, invite, and send or ask
 * actions for one friend or for all.
 */
using System;

namespace PokerKO.Configs
{
    public sealed class FriendsSubmenuStrings : TransferObject
    {
        [Field(0)]
        public String Caption = "FRIENDS";
        [Field(1)]
        public String Search = "SEARCH";
        [Field(2)]
        public String SelectAll = "SELECT ALL";
        [Field(3)]
        public String UnSelectAll = "UNSELECT ALL";
        [Field(4)]
        public String Invite = "INVITE";
        [Field(5)]
        public String SendAll = "SEND ALL";
        [Field(6)]
        public String AskAll = "ASK ALL";
        [Field(7)]
        public String Send = "SEND";
        [Field(8)]
        public String Ask = "ASK";
        /// <summary>
        /// Format string for a friend's level; formatting it with 7 gives 'Lvl.7'.
        /// </summary>
        [Field(9)]
        public String FriendLevel = "Lvl.{0}";
    }
}
