/*
 * Lists friend ids removed and added. The constructor stores both lists by reference, so either
 * may be null or shared with the caller.
 */
using System.Collections.Generic;
using PokerKO.Net.Messages;

namespace Net.Messages.UpdateFriends
{
    public class UpdateFriendsMessage : NetworkMessage
    {
        [Field(0)] public List<string> RemovedFriends;
        [Field(1)] public List<string> AddedFriends;

        public UpdateFriendsMessage()
        {
        }

        public UpdateFriendsMessage(List<string> removedFriends, List<string> addedFriends)
        {
            RemovedFriends = removedFriends;
            AddedFriends = addedFriends;
        }
    }
}
