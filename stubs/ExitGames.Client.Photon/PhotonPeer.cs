// Stand-in for the Photon client library (ExitGames.Client.Photon): PhotonPeer reaches, in this process, the server
// registered in PhotonServers under the address it connects to. Requests go out and answers, events and status
// changes come in on the next Service() call, as with Photon.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly Queue<Action> _incoming = new Queue<Action>();
        private readonly Queue<OperationRequest> _outgoing = new Queue<OperationRequest>();
        private IPhotonServer _server;
        private ServerPeer _serverPeer;
        private string _address;
        private string _applicationName;

        /// <summary>
        /// protocolType is ignored, and requests go straight to the in-process server. Photon uses
        /// it to choose the transport, such as UDP, TCP or WebSocket.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; private set; }

        public PeerStateValue PeerState { get; private set; }

        // the address of the last Connect
        public string ServerAddress
        {
            get { return _address; }
        }

        public bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected || string.IsNullOrEmpty(serverAddress))
            {
                return false;
            }
            _address = serverAddress;
            _applicationName = applicationName;
            _incoming.Clear();
            _outgoing.Clear();
            PeerState = PeerStateValue.Connecting;
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Connected || PeerState == PeerStateValue.Connecting)
            {
                PeerState = PeerStateValue.Disconnecting;
            }
        }

        /// <summary>
        /// sendReliable is ignored, so every request reaches the server in order. Photon may lose
        /// requests sent unreliably.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (PeerState != PeerStateValue.Connected)
            {
                return false;
            }
            _outgoing.Enqueue(new OperationRequest { OperationCode = customOpCode, Parameters = PhotonServers.Copy(customOpParameters) });
            return true;
        }

        // sends what was queued, lets the server run, then dispatches what came in
        public void Service()
        {
            if (PeerState == PeerStateValue.Connecting)
            {
                FinishConnect();
            }
            else if (PeerState == PeerStateValue.Disconnecting)
            {
                Close(StatusCode.Disconnect);
            }

            while (_outgoing.Count > 0 && PeerState == PeerStateValue.Connected)
            {
                _server.OnOperationRequest(_serverPeer, _outgoing.Dequeue());
            }

            var server = PhotonServers.Find(_address);
            if (server != null)
            {
                server.Service();
            }

            for (int n = _incoming.Count; n > 0 && _incoming.Count > 0; n--)
            {
                _incoming.Dequeue()();
            }
        }

        private void FinishConnect()
        {
            var server = PhotonServers.Find(_address);
            var serverPeer = new ServerPeer(this);
            if (server == null || !server.OnConnect(serverPeer, _applicationName))
            {
                PeerState = PeerStateValue.Disconnected;
                _incoming.Enqueue(() => Listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
                _incoming.Enqueue(() => Listener.OnStatusChanged(StatusCode.Disconnect));
                return;
            }
            _server = server;
            _serverPeer = serverPeer;
            PeerState = PeerStateValue.Connected;
            _incoming.Enqueue(() => Listener.OnStatusChanged(StatusCode.Connect));
        }

        // ends the connection; the server hears of it, the listener on this Service call
        private void Close(StatusCode statusCode)
        {
            var server = _server;
            var serverPeer = _serverPeer;
            _server = null;
            _serverPeer = null;
            _outgoing.Clear();
            PeerState = PeerStateValue.Disconnected;
            if (serverPeer != null)
            {
                serverPeer.Closed();
                server.OnDisconnect(serverPeer);
            }
            if (statusCode != StatusCode.Disconnect)
            {
                _incoming.Enqueue(() => Listener.OnStatusChanged(statusCode));
            }
            _incoming.Enqueue(() => Listener.OnStatusChanged(StatusCode.Disconnect));
        }

        internal void ReceiveResponse(ServerPeer from, OperationResponse response)
        {
            var copy = new OperationResponse { OperationCode = response.OperationCode, ReturnCode = response.ReturnCode, DebugMessage = response.DebugMessage, Parameters = PhotonServers.Copy(response.Parameters) };
            _incoming.Enqueue(() =>
            {
                if (from == _serverPeer)
                {
                    Listener.OnOperationResponse(copy);
                }
            });
        }

        internal void ReceiveEvent(ServerPeer from, EventData eventData)
        {
            var copy = new EventData { Code = eventData.Code, Parameters = PhotonServers.Copy(eventData.Parameters) };
            _incoming.Enqueue(() =>
            {
                if (from == _serverPeer)
                {
                    Listener.OnEvent(copy);
                }
            });
        }

        internal void DroppedByServer(ServerPeer from)
        {
            if (from == _serverPeer && PeerState != PeerStateValue.Disconnected)
            {
                Close(StatusCode.DisconnectByServer);
            }
        }
    }
}
