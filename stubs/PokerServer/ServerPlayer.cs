// Stand-in for the game's server: what the server keeps of one player.
using System;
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

        // the days in a row the daily bonus was collected, at most PokerServer.kMaxConsecutiveDays
        public int ConsecutiveDays { get; set; }

        // the connection of the player, null while offline
        public ServerPeer Peer { get; set; }

        public bool IsOnline
        {
            get { return Peer != null; }
        }
    }
}
