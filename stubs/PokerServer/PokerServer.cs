// Stand-in for the game's server: answers the game client's operations in this process, through the Photon
// stand-in. It decodes each operation with the game's NetworkMessage.Deserialize, keeps in memory what it was told
// and answers from that state.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Configs;
using PokerKO.Net;
using PokerKO.Net.Messages;

namespace PokerKO.Server
{
    public sealed partial class PokerServer : IPhotonServer
    {
        // Photon's return code for an operation the server does not know
        public const short kInvalidOperationCode = -3;

        private delegate NetworkMessage Handler(ServerPeer peer, ServerPlayer player, NetworkMessage request);

        private readonly Dictionary<OperationCode, Handler> _handlers = new Dictionary<OperationCode, Handler>();
        private readonly Dictionary<string, ServerPlayer> _players = new Dictionary<string, ServerPlayer>();
        private readonly List<ServerPeer> _peers = new List<ServerPeer>();
        private readonly List<ReceivedOperation> _received = new List<ReceivedOperation>();
        private readonly DailyBonusConfig _dailyBonusConfig = new DailyBonusConfig();
        private readonly HourlyBonusConfig _hourlyBonusConfig = new HourlyBonusConfig();
        private readonly ExperienceConfig _experienceConfig = new ExperienceConfig();
        private readonly StakesConfig _stakesConfig = new StakesConfig();
        private readonly TournamentInfoConfig _tournamentInfoConfig = new TournamentInfoConfig();
        private readonly TextsConfig _textsConfig = new TextsConfig();
        private readonly Random _random = new Random();
        private bool _isDown;

        // serverVersion: the version the server reports at login, the client's AppModel.CurrentServerVersion
        // (another one shows the outdated-version window)
        public PokerServer(int serverVersion)
        {
            ServerVersion = serverVersion;
            ConfigVersion = 1;
            AddAccountOperations();
            AddMatchOperations();
            AddFriendOperations();
            AddStoreOperations();
            AddBonusOperations();
            AddRejoinOperations();
            AddDiagnosticOperations();
            AddTutorialOperations();
            AddChallengeOperations();
            AddInboxOperations();
            AddTournamentOperations();
        }

        #region Settings

        // the server's time: the wall clock
        public DateTime Now
        {
            get { return DateTime.UtcNow; }
        }

        public int ServerVersion { get; set; }

        public int ConfigVersion { get; private set; }

        public string Address { get; private set; }

        #endregion

        #region Control (host and tests)

        // makes the server reachable at this address (the game's server URL setting)
        public void Register(string address)
        {
            Unregister();
            Address = address;
            PhotonServers.Register(address, this);
        }

        public void Unregister()
        {
            if (Address != null && PhotonServers.Find(Address) == this)
            {
                PhotonServers.Unregister(Address);
            }
            Address = null;
        }

        // a server that is down drops its clients and refuses connections
        public bool IsDown
        {
            get { return _isDown; }
            set
            {
                _isDown = value;
                if (value)
                {
                    foreach (var peer in _peers.ToList())
                    {
                        peer.Disconnect();
                    }
                }
            }
        }

        // drops the player's connection: the client gets a disconnect on its next Service()
        public void DropPlayer(string playerId)
        {
            var player = FindPlayer(playerId);
            if (player != null && player.Peer != null)
            {
                player.Peer.Disconnect();
            }
        }

        public ServerPlayer FindPlayer(string playerId)
        {
            ServerPlayer player;
            return playerId != null && _players.TryGetValue(playerId, out player) ? player : null;
        }

        // every operation received, in order
        public IList<ReceivedOperation> Received
        {
            get { return _received; }
        }

        #endregion

        #region IPhotonServer

        public bool OnConnect(ServerPeer peer, string applicationName)
        {
            if (_isDown)
            {
                return false;
            }
            _peers.Add(peer);
            return true;
        }

        public void OnDisconnect(ServerPeer peer)
        {
            _peers.Remove(peer);
            var player = peer.UserData as ServerPlayer;
            if (player != null && player.Peer == peer)
            {
                player.Peer = null;
            }
        }

        public void OnOperationRequest(ServerPeer peer, OperationRequest request)
        {
            var code = (OperationCode)request.OperationCode;
            var player = peer.UserData as ServerPlayer;
            var response = new OperationResponse { OperationCode = request.OperationCode };
            try
            {
                var message = request.Parameters != null && request.Parameters.ContainsKey(NetworkMessage.FIELD_MESSAGE_TYPE)
                    ? NetworkMessage.Deserialize(request.Parameters)
                    : null;
                _received.Add(new ReceivedOperation(code, message));

                Handler handler;
                if (!_handlers.TryGetValue(code, out handler))
                {
                    throw new OperationException(kInvalidOperationCode, "operation not supported: " + code);
                }
                if (player == null && code != OperationCode.Login && code != OperationCode.Ping)
                {
                    throw new OperationException((short)ErrorCode.AccessDenied, "not logged in");
                }

                var answer = handler(peer, player, message) ?? new ResponseMessage(code + " done");
                if (message != null)
                {
                    answer.Id = message.Id;
                }
                response.Parameters = TransferObject.Serialize(answer);
            }
            catch (OperationException e)
            {
                response.ReturnCode = e.ReturnCode;
                response.DebugMessage = e.Message;
            }
            peer.SendOperationResponse(response);
        }

        public void Service()
        {
            ServiceMatches();
            ServiceTournaments();
        }

        #endregion

        private static T Expect<T>(NetworkMessage request) where T : NetworkMessage
        {
            var message = request as T;
            if (message == null)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "expected " + typeof(T).Name);
            }
            return message;
        }

        // pushes an event to the player, if online; message null for an event without payload
        internal void SendEvent(ServerPlayer player, EventCode code, TransferObject message)
        {
            if (player != null && player.Peer != null)
            {
                player.Peer.SendEvent(new EventData { Code = (byte)code, Parameters = message != null ? TransferObject.Serialize(message) : new Dictionary<byte, object>() });
            }
        }

        private int SecondsUntil(DateTime time)
        {
            return Math.Max(0, (int)Math.Ceiling((time - Now).TotalSeconds));
        }
    }

    // an operation the server refuses: answered with this return code
    public sealed class OperationException : Exception
    {
        public OperationException(short returnCode, string message) : base(message)
        {
            ReturnCode = returnCode;
        }

        public short ReturnCode { get; private set; }
    }

    public sealed class ReceivedOperation
    {
        public ReceivedOperation(OperationCode code, NetworkMessage message)
        {
            Code = code;
            Message = message;
        }

        public OperationCode Code { get; private set; }

        // null for an operation sent without a message
        public NetworkMessage Message { get; private set; }
    }
}
