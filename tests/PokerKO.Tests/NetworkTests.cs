/*
 * Exercises PokerApp's connection and remote commands against a PokerServer that the constructor
 * registers under the app model's server URL and Dispose unregisters. Connect requires the
 * connection to succeed within one frame. Run pumps up to ten frames until a command's responder
 * fires, on success or fault, and fails the test otherwise. The timeout test puts SilentServer at
 * the same address, so requests reach a peer that accepts them but never replies.
 */
using System;
using ExitGames.Client.Photon;
using PokerKO.Net;
using PokerKO.Net.Commands;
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
            // Player.Reset runs before the server is registered and again in Dispose, so each test
            // starts and ends from the same reset state.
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
        public void CommandFailsAfterFifteenSecondsWithoutAnswer()
        {
            // SilentServer is registered under the same address the constructor used, so this
            // test's requests go unanswered.
            PhotonServers.Register(_address, new SilentServer());
            Connect();

            PokerRemoteCommand failed = null;
            PokerApp.Instance.Execute(OperationCode.Ping).AddResponder(new Responder<PokerRemoteCommand>(c => { }, c => failed = c));
            // Waiting 14.5 s must leave the command unfailed and one more second must fail it,
            // which places the timeout between 14.5 and 15.5 seconds.
            Player.Wait(14.5f);
            Assert.Null(failed);
            Player.Wait(1f);

            Assert.NotNull(failed);
            Assert.False(failed.FinishedWithSuccess);
            Assert.Null(failed.Response);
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
            // Stops at the first frame in which either callback fired; ten frames without one fail
            // the assertion below.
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
            /// <summary>
            /// Accepting every connection lets Connect succeed, while the empty request handler
            /// leaves each operation unanswered.
            /// </summary>
            public bool OnConnect(ServerPeer peer, string applicationName) { return true; }
            public void OnOperationRequest(ServerPeer peer, OperationRequest request) { }
            public void OnDisconnect(ServerPeer peer) { }
            public void Service() { }
        }
    }
}
