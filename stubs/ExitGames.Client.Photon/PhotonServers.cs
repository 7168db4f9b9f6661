// Stand-in only (not part of Photon's client API): the servers that PhotonPeer reaches in this process, registered
// under the address the game connects to (the host and the tests register the server stand-in under the game's
// server URL setting), and the server's handle on one connected client.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public interface IPhotonServer
    {
        // a client connects; false refuses it (the connect fails as when no server answers)
        bool OnConnect(ServerPeer peer, string applicationName);

        void OnOperationRequest(ServerPeer peer, OperationRequest request);

        // the client left or was dropped
        void OnDisconnect(ServerPeer peer);

        // called on each Service() of a client peer of this address: the server's tick
        void Service();
    }

    public sealed class ServerPeer
    {
        private readonly PhotonPeer _client;

        internal ServerPeer(PhotonPeer client)
        {
            _client = client;
            IsConnected = true;
        }

        public bool IsConnected { get; private set; }

        // what the server keeps for this connection (e.g. the player's id)
        public object UserData { get; set; }

        public void SendOperationResponse(OperationResponse response)
        {
            if (IsConnected)
            {
                _client.ReceiveResponse(this, response);
            }
        }

        public void SendEvent(EventData eventData)
        {
            if (IsConnected)
            {
                _client.ReceiveEvent(this, eventData);
            }
        }

        // drops the client: it gets DisconnectByServer and Disconnect on its next Service()
        public void Disconnect()
        {
            if (IsConnected)
            {
                _client.DroppedByServer(this);
            }
        }

        internal void Closed()
        {
            IsConnected = false;
        }
    }

    public static class PhotonServers
    {
        private static readonly Dictionary<string, IPhotonServer> _servers = new Dictionary<string, IPhotonServer>(StringComparer.OrdinalIgnoreCase);

        public static void Register(string address, IPhotonServer server)
        {
            _servers[address] = server;
        }

        public static void Unregister(string address)
        {
            _servers.Remove(address);
        }

        public static void Clear()
        {
            _servers.Clear();
        }

        public static IPhotonServer Find(string address)
        {
            IPhotonServer server;
            return address != null && _servers.TryGetValue(address, out server) ? server : null;
        }

        // what goes over the wire is copied, as Photon's serialization would
        internal static Dictionary<byte, object> Copy(Dictionary<byte, object> parameters)
        {
            if (parameters == null)
            {
                return null;
            }
            var copy = new Dictionary<byte, object>();
            foreach (var pair in parameters)
            {
                copy.Add(pair.Key, CopyValue(pair.Value));
            }
            return copy;
        }

        private static object CopyValue(object value)
        {
            var dictionary = value as Dictionary<byte, object>;
            if (dictionary != null)
            {
                return Copy(dictionary);
            }
            var array = value as Array;
            return array != null ? array.Clone() : value;
        }
    }
}
