// Stand-in for the game's server: what the server keeps of one player.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PokerKO.Domain;

namespace PokerKO.Server
{
    public sealed class ServerPlayer
    {
        public ServerPlayer(Person person, PersonProfile profile)
        {
            Person = person;
            Profile = profile;
        }

        public Person Person { get; set; }

        public PersonProfile Profile { get; private set; }

        public DateTime NextDailyBonus { get; set; }

        public DateTime NextHourlyBonus { get; set; }

        // the ids of the player's friends who play, as the client told them (UpdateFriends)
        public HashSet<string> Friends { get; } = new HashSet<string>();

        // the gifts and gift requests others sent to this player, oldest first
        public List<ServerGift> Gifts { get; } = new List<ServerGift>();

        // when this player last sent a gift, and last asked for one, to each player (by id)
        public Dictionary<string, DateTime> GiftsSent { get; } = new Dictionary<string, DateTime>();

        public Dictionary<string, DateTime> GiftRequestsSent { get; } = new Dictionary<string, DateTime>();

        // the challenges others sent to this player, not answered yet, oldest first
        public List<ServerChallenge> Challenges { get; } = new List<ServerChallenge>();

        // the matches this player won against each other player (by id), shown at a friend's table
        public Dictionary<string, int> WinsAgainst { get; } = new Dictionary<string, int>();

        public int Wins(ServerPlayer opponent)
        {
            int wins;
            return WinsAgainst.TryGetValue(opponent.Person.Id, out wins) ? wins : 0;
        }

        // the days in a row the daily bonus was collected, at most PokerServer.kMaxConsecutiveDays
        public int ConsecutiveDays { get; set; }

        // the login's AccountPermissionLevel: above 0 opens the debug panel and the debug operations
        public int PermissionLevel { get; set; }

        // the push token the device sent at its last login, null if none
        public string DeviceToken { get; set; }

        // the connection of the player, null while offline
        public ServerPeer Peer { get; set; }

        // a person the server plays for is online unless away
        public bool IsOnline
        {
            get { return Peer != null || (IsServerPlayed && !IsAway); }
        }

        public bool IsAway { get; set; }

        // a person the server plays for (an opponent, a friend, a tournament player): no client ever moves for him
        public bool IsServerPlayed { get; set; }

        // the match he sits at, null in the lobby
        public Match Match { get; set; }

        // online and at no table (a person the server plays for leaves a finished match at once)
        public bool IsFree
        {
            get { return IsOnline && (Match == null || (IsServerPlayed && Match.IsOver)); }
        }
    }
}
