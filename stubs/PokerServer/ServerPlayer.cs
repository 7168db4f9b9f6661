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

        // the login's AccountPermissionLevel: above 0 opens the debug panel and the debug operations
        public int PermissionLevel { get; set; }

        // the push token the device sent at its last login, null if none
        public string DeviceToken { get; set; }

        // the connection of the player, null while offline
        public ServerPeer Peer { get; set; }

        public bool IsOnline
        {
            get { return Peer != null; }
        }
    }
}
