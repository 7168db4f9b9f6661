// Stand-in for the game's server: what the server keeps of one player.
using System;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net.Messages.Login;

namespace PokerKO.Server
{
    public sealed class ServerPlayer
    {
        public ServerPlayer(Person person, PersonProfile profile)
        {
            Person = person;
            Profile = profile;
            Location = PlayerLocation.Lobby;
        }

        public string Id
        {
            get { return Person.Id; }
        }

        public Person Person { get; set; }

        public PersonProfile Profile { get; set; }

        public PlayerLocation Location { get; set; }

        public string FacebookId { get; set; }

        public string DeviceToken { get; set; }

        public DevicePlatform DevicePlatform { get; set; }

        public int AccountPermissionLevel { get; set; }

        public DateTime NextDailyBonus { get; set; }

        public DateTime NextHourlyBonus { get; set; }

        public int GiftCount { get; set; }

        public int ChallengeCount { get; set; }

        // the connection of the player, null while offline
        public ServerPeer Peer { get; set; }

        public bool IsOnline
        {
            get { return Peer != null; }
        }
    }
}
