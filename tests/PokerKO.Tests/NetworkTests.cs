using System;
using System.Linq;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.GetPersonProfile;
using PokerKO.Net.Messages.Login;
using PokerKO.Server;
using SyroLio.Core;
using UnityEngine;
using Xunit;

namespace PokerKO.Tests
{
    // PokerApp and PokerRemoteCommand against the server stand-in, through the Photon stand-in.
    public class NetworkTests : IDisposable
    {
        private readonly PokerServer _server = new PokerServer(AppModel.CurrentServerVersion);
        private readonly string _address;

        public NetworkTests()
        {
            Player.Reset();
            _address = AppModel.Instance.ServerUrl;
            _server.Register(_address);
        }

        public void Dispose()
        {
            PhotonServers.Unregister(_address);
            Player.Reset();
        }

        [Fact]
        public void LoginReadsTheResponseTheServerComputed()
        {
            Connect();

            var login = new LoginMessage { PlayerId = "player-1", Email = "one@example.org", DevicePlatform = DevicePlatform.Editor, ConfigVersion = -1 };
            var command = Run(PokerApp.Instance.Execute(OperationCode.Login, login));

            Assert.True(command.FinishedWithSuccess);
            var response = (LoginResponseMessage)command.ResponseMessage;
            Assert.Equal(login.Id, response.Id);
            Assert.True(response.IsNew);
            Assert.Equal("player-1", response.Person.Id);
            Assert.Equal(PokerServer.kStartingChips, response.Person.Chips);
            Assert.Equal("one@example.org", _server.FindPlayer("player-1").Person.Email);
            Assert.Equal(AppModel.CurrentServerVersion, response.ServerVersion);
            Assert.Equal(_server.ConfigVersion, response.ConfigVersion);
            Assert.NotNull(response.TextsConfig);
            Assert.Equal(5, response.Profile.Rings.Length);
            Assert.Equal(PlayerLocation.Lobby, response.Location);

            // the same player again, with the server's configs already saved
            _server.FindPlayer("player-1").Person.Chips = 1234;
            var again = Run(PokerApp.Instance.Execute(OperationCode.Login, new LoginMessage { PlayerId = "player-1", ConfigVersion = _server.ConfigVersion }));
            var second = (LoginResponseMessage)again.ResponseMessage;
            Assert.False(second.IsNew);
            Assert.Equal(1234, second.Person.Chips);
            Assert.Null(second.TextsConfig);
            Assert.Equal(new[] { OperationCode.Login, OperationCode.Login }, _server.Received.Select(r => r.Code));
        }

        [Fact]
        public void CommandFailsAfterFifteenSecondsWithoutAnswer()
        {
            PhotonServers.Register(_address, new SilentServer());
            Connect();

            PokerRemoteCommand failed = null;
            PokerApp.Instance.Execute(OperationCode.Ping).AddResponder(new Responder<PokerRemoteCommand>(c => { }, c => failed = c));
            Player.Wait(14.5f);
            Assert.Null(failed);
            Player.Wait(1f);

            Assert.NotNull(failed);
            Assert.False(failed.FinishedWithSuccess);
            Assert.Null(failed.Response);
        }

        [Fact]
        public void PendingCommandFailsWhenDisconnected()
        {
            Connect();
            Run(PokerApp.Instance.Execute(OperationCode.Login, new LoginMessage { PlayerId = "player-2" }));
            var disconnected = false;
            PokerApp.Instance.Disconnected += () => disconnected = true;

            PokerRemoteCommand failed = null;
            PokerApp.Instance.GetProfile("player-2").AddResponder(new Responder<PokerRemoteCommand>(c => { }, c => failed = c));
            _server.DropPlayer("player-2");
            Player.Frame();

            Assert.True(disconnected);
            Assert.NotNull(failed);
            Assert.Null(failed.Response);
            Assert.False(PokerApp.Instance.IsConnected);
            Assert.DoesNotContain(_server.Received, r => r.Message is GetPersonProfileMessage);
        }

        [Fact]
        public void ConnectFailsWhileTheServerIsDown()
        {
            _server.IsDown = true;
            bool? connected = null;
            PokerApp.Instance.Connect().AddResponder(new Responder<StateCommand>(c => connected = true, c => connected = false));
            Player.Frame();

            Assert.False(connected);
            _server.IsDown = false;
            Connect();
        }

        internal static void Connect()
        {
            bool? connected = null;
            PokerApp.Instance.Connect().AddResponder(new Responder<StateCommand>(c => connected = true, c => connected = false));
            Player.Frame();
            Assert.True(connected);
        }

        internal static PokerRemoteCommand Run(AsyncToken<PokerRemoteCommand> token)
        {
            PokerRemoteCommand done = null;
            token.AddResponder(new Responder<PokerRemoteCommand>(c => done = c, c => done = c));
            for (int i = 0; i < 10 && done == null; i++)
            {
                Player.Frame();
            }
            Assert.NotNull(done);
            return done;
        }

        // a server that takes connections and never answers
        private sealed class SilentServer : IPhotonServer
        {
            public bool OnConnect(ServerPeer peer, string applicationName) { return true; }
            public void OnOperationRequest(ServerPeer peer, OperationRequest request) { }
            public void OnDisconnect(ServerPeer peer) { }
            public void Service() { }
        }
    }
}
