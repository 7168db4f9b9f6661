/*
 * Owns the single Photon peer, which is created over UDP on first use and pumped from Update;
 * every callback here runs inside that pump. Connecting goes through PokerConnectCommand, which
 * calls StartConnect and waits for ConnectFinished. The _connecting and _connected flags tell a
 * Disconnect status apart as either a failed attempt or a lost connection. Requests go out as
 * PokerRemoteCommands built from an operation code and an optional message, and answers come back
 * raw through ResponseReceived. Pushed events are switched on their code, decoded into their
 * message type and re-raised as typed C# events, except gifts and challenges, which update
 * AppModel directly.
 */
using System;
using ExitGames.Client.Photon;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Chat;
using PokerKO.Net.Messages.GetPersonProfile;
using PokerKO.Net.Messages.GetPersonProfiles;
using PokerKO.Net.Messages.Gifts;
using PokerKO.Net.Messages.JoinGame;
using PokerKO.Net.Messages.JoinTournament;
using PokerKO.Net.Messages.LoadGameChallenges;
using PokerKO.Net.Messages.RemoveGameChallenge;
using PokerKO.Net.Messages.SendGameChallenge;
using PokerKO.Net.Messages.StorePurchase;
using PokerKO.Net.Messages.Tournaments;
using PokerKO.Net.Messages.Turn;
using PokerKO.Net.Messages.UpdatePersonProfile;
using PokerKO.UI.Game;
using SyroLio.Core;
using UnityEngine;

namespace PokerKO.Net
{
	// The game's connection to its server: a Photon peer serviced every frame, the operations the game sends
	// (each a PokerRemoteCommand) and the events the server pushes, each raised with its decoded message.
	public sealed class PokerApp : MonoSingleton<PokerApp>, IPhotonPeerListener
	{
		/// <summary>
		/// Application name passed with the server address to Peer.Connect.
		/// </summary>
		private const string kApplicationName = "PokerKO";

		/// <summary>
		/// Stays null until the Peer getter first creates it.
		/// </summary>
		private PhotonPeer _peer;
		/// <summary>
		/// True from a successful Peer.Connect call until the Connect or Disconnect status arrives.
		/// </summary>
		private bool _connecting;
		/// <summary>
		/// True from the Connect status until a Disconnect status; only then does a disconnect
		/// raise Disconnected.
		/// </summary>
		private bool _connected;

		#region Events

		/// <summary>
		/// Every operation response, undecoded, goes to all listeners at once.
		/// </summary>
		public event Action<OperationResponse> ResponseReceived;
		public event Action Disconnected;
		/// <summary>
		/// Internal: raised with true on the Connect status, and with false when a pending attempt
		/// ends in Disconnect.
		/// </summary>
		internal event Action<bool> ConnectFinished;

		public event Action<GameCreatedMessage> GameCreated;
		public event Action<DealingMessage> Dealing;
		public event Action<DeckCardsMessage> DeckCards;
		public event Action<TurnWaitMessage> PlayerTurn;
		public event Action<HandTurnResponseMessage> HandTurnFinished;
		public event Action<BettingTurnResponseMessage> BettingTurnFinished;
		public event Action<GameOverMessage> GameOver;
		public event Action<GameChatMessage> GameChatMessageReceived;
		public event Action<RevealedCard> JokerUsageApproved;
		public event Action<RemoveGameChallengeMessage> PlayAgainRequest;
		public event Action Terminated;
		public event Action<TournamentUpdateMessage> TournamentUpdated;
		public event Action<TournamentResultMessage> TournamentMatchFinished;
		public event Action TournamentMatchReady;
		public event Action<StorePurchaseApprovedMessage> StorePurchaseApproved;

		#endregion

		public PhotonPeer Peer
		{
			get
			{
				if (_peer == null)
				{
					_peer = new PhotonPeer(this, ConnectionProtocol.Udp);
				}
				return _peer;
			}
		}

		public bool IsConnected
		{
			// Reads _peer rather than Peer, so asking does not create a peer.
			get { return _peer != null && _peer.PeerState == PeerStateValue.Connected; }
		}

		#region Connection

		// connects to the server the model's server URL names; the token fails when it does not answer
		public AsyncToken<StateCommand> Connect()
		{
			return MonoCommand.ExecuteOn<PokerConnectCommand>(gameObject).AsyncToken;
		}

		internal bool StartConnect()
		{
			// A connect already under way counts as started, so a second caller just waits for the
			// same ConnectFinished.
			if (_connecting)
			{
				return true;
			}
			var serverUrl = AppModel.Instance.ServerUrl;
			// Fails unless the peer is fully disconnected; a peer still connecting or
			// disconnecting is refused rather than reused. On failure no ConnectFinished follows,
			// so callers must fail at once.
			if (Peer.PeerState != PeerStateValue.Disconnected || !Peer.Connect(serverUrl, kApplicationName))
			{
				Debug.LogError("PokerApp: cannot connect to " + serverUrl);
				return false;
			}
			_connecting = true;
			return true;
		}

		/// <summary>
		/// Photon does nothing on its own: Service sends queued operations and dispatches received
		/// ones, so all status, response and event handlers below run here, on the main thread,
		/// once per frame.
		/// </summary>
		private void Update()
		{
			if (_peer != null)
			{
				_peer.Service();
			}
		}

		#endregion

		#region Operations

		public AsyncToken<PokerRemoteCommand> Execute(OperationCode code)
		{
			// An operation with no message, only its code.
			return Execute(code, null);
		}

		public AsyncToken<PokerRemoteCommand> Execute(OperationCode code, NetworkMessage message)
		{
			// Photon operation codes are bytes, hence the cast; the command lives on this game
			// object.
			var command = MonoCommand.ExecuteOn<PokerRemoteCommand>(gameObject, (byte)code, message);
			// Wrapped so the caller's token is typed to PokerRemoteCommand rather than
			// StateCommand.
			return new AsyncTokenAdapter<StateCommand, PokerRemoteCommand>(command);
		}

		public AsyncToken<PokerRemoteCommand> GetProfile(string personId)
		{
			return Execute(OperationCode.GetPersonProfile, new GetPersonProfileMessage(personId));
		}

		public AsyncToken<PokerRemoteCommand> GetMultipleProfiles(string[] personIds)
		{
			return Execute(OperationCode.GetPersonProfiles, new GetPersonProfilesMessage(personIds));
		}

		public AsyncToken<PokerRemoteCommand> UpdateProfile(Person person)
		{
			// Sends the person's name, avatar, ring type and ring level.
			return Execute(OperationCode.UpdatePersonProfile, new UpdatePersonProfileMessage(person.Name, person.Avatar, person.Ring, person.RingLevel));
		}

		public AsyncToken<PokerRemoteCommand> Join(int buyIn)
		{
			return Execute(OperationCode.JoinToGame, new JoinGameMessage(buyIn));
		}

		// joins a quick game; the command ends when the server has created the game (GameCreated)
		public AsyncToken<FindRandomOpponentCommand> FindRandomOpponent(int buyIn)
		{
			var command = MonoCommand.ExecuteOn<FindRandomOpponentCommand>(gameObject, buyIn);
			return new AsyncTokenAdapter<StateCommand, FindRandomOpponentCommand>(command);
		}

		// tells the server the table is ready; it deals (Dealing)
		public AsyncToken<PokerRemoteCommand> RequestInitialCards(bool isGameWithFriend)
		{
			return Execute(OperationCode.Ready);
		}

		public AsyncToken<PokerRemoteCommand> Turn(int hand, int betModifier, TurnType type)
		{
			// TurnMessage takes the bet modifier before the hand index, the reverse of this
			// method's order.
			return Execute(OperationCode.Turn, new TurnMessage(betModifier, hand, type));
		}

		public AsyncToken<PokerRemoteCommand> JoinToTournament(GameType tournamentType)
		{
			return Execute(OperationCode.JoinToTournament, new JoinTournamentMessage(tournamentType));
		}

		public AsyncToken<PokerRemoteCommand> SendGameChallenge(params ChallengeData[] challenges)
		{
			return Execute(OperationCode.SendGameChallenge, new SendGameChallengeMessage(challenges));
		}

		public AsyncToken<PokerRemoteCommand> DeleteGameChallenge(string challengeId)
		{
			// Removing a challenge travels as the Decline operation.
			return Execute(OperationCode.Decline, new RemoveGameChallengeMessage(challengeId));
		}

		public AsyncToken<PokerRemoteCommand> StorePurchase(StorePurchaseMessage purchase)
		{
			return Execute(OperationCode.StorePurchase, purchase);
		}

		#endregion

		#region IPhotonPeerListener

		public void DebugReturn(DebugLevel level, string message)
		{
			Debug.Log(string.Format("Photon {0}: {1}", level, message));
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			ResponseReceived.SafeInvoke(operationResponse);
		}

		public void OnStatusChanged(StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.Connect:
					// The flags change before ConnectFinished is raised, so handlers see the new
					// state.
					_connecting = false;
					_connected = true;
					ConnectFinished.SafeInvoke(true);
					break;
				case StatusCode.Disconnect:
					// A Disconnect while connecting means the attempt failed, so only
					// ConnectFinished(false) goes out; a Disconnect after a connect raises
					// Disconnected.
					if (_connecting)
					{
						_connecting = false;
						ConnectFinished.SafeInvoke(false);
					}
					if (_connected)
					{
						_connected = false;
						Disconnected.SafeInvoke();
					}
					break;
				default:
					// Other statuses are only logged, and nothing here changes the flags for them.
					Debug.Log("PokerApp: " + statusCode);
					break;
			}
		}

		public void OnEvent(EventData eventData)
		{
			var parameters = eventData.Parameters;
			switch ((EventCode)eventData.Code)
			{
				case EventCode.GameCreated:
					GameCreated.SafeInvoke(Decode<GameCreatedMessage>(parameters));
					break;
				case EventCode.Dealing:
					Dealing.SafeInvoke(Decode<DealingMessage>(parameters));
					break;
				case EventCode.DeckCards:
					DeckCards.SafeInvoke(Decode<DeckCardsMessage>(parameters));
					break;
				case EventCode.TurnWait:
					PlayerTurn.SafeInvoke(Decode<TurnWaitMessage>(parameters));
					break;
				case EventCode.Turn:
					HandTurnFinished.SafeInvoke(Decode<HandTurnResponseMessage>(parameters));
					break;
				case EventCode.Bet:
					BettingTurnFinished.SafeInvoke(Decode<BettingTurnResponseMessage>(parameters));
					break;
				case EventCode.GameOver:
					GameOver.SafeInvoke(Decode<GameOverMessage>(parameters));
					break;
				case EventCode.ChatMessage:
					GameChatMessageReceived.SafeInvoke(Decode<GameChatMessage>(parameters));
					break;
				case EventCode.Joker:
					// the card the joker revealed, sent as a plain transfer object
					JokerUsageApproved.SafeInvoke(TransferObject.Deserialize<RevealedCard>(parameters));
					break;
				case EventCode.PlayAgain:
					PlayAgainRequest.SafeInvoke(Decode<RemoveGameChallengeMessage>(parameters));
					break;
				case EventCode.Terminate:
					Terminated.SafeInvoke();
					break;
				// Start and update carry the same message, so listeners get both through
				// TournamentUpdated.
				case EventCode.TournamentStart:
				case EventCode.TournamentUpdate:
					TournamentUpdated.SafeInvoke(Decode<TournamentUpdateMessage>(parameters));
					break;
				case EventCode.MatchStart:
					TournamentMatchReady.SafeInvoke();
					break;
				case EventCode.MatchFinish:
				// Match ends and tournament ends both raise TournamentMatchFinished with the same
				// message type.
				case EventCode.TournamentFinish:
					TournamentMatchFinished.SafeInvoke(Decode<TournamentResultMessage>(parameters));
					break;
				case EventCode.GiftReceived:
					// Gifts raise no event: the server's total count replaces the inbox count,
					// then SetChanged notifies its observers.
					AppModel.Instance.InboxCounter.SetInboxGiftItemsCount(Decode<GiftReceivedMessage>(parameters).TotalGiftsCount);
					AppModel.Instance.InboxCounter.SetChanged();
					break;
				case EventCode.Challenge:
					OnChallengesReceived(Decode<LoadGameChallengesResponseMessage>(parameters));
					break;
				case EventCode.InAppPurchaseConfirmed:
					StorePurchaseApproved.SafeInvoke(Decode<StorePurchaseApprovedMessage>(parameters));
					break;
				// An unknown code is logged and dropped, not thrown.
				default:
					Debug.Log("PokerApp: event " + (EventCode)eventData.Code + " not handled");
					break;
			}
		}

		#endregion

		// the new challenges wait for the player's answer and in the inbox
		private static void OnChallengesReceived(LoadGameChallengesResponseMessage message)
		{
			foreach (var challenge in message.Challenges)
			{
				var sender = new BasicUser();
				sender.UpdateProfile(challenge.Sender);
				var item = GameFactory.CreateChallengeItem(sender, challenge.GameChallenge.BuyIn);
				// The item takes the server's challenge id, the kind of id DeleteGameChallenge
				// takes.
				item.Id = challenge.GameChallenge.Id;
				AppModel.Instance.IncomingChallenges.AddChallenge(item);
			}
			// The counter takes the server's total, not the number added, and both models notify
			// only after the whole batch is in; an empty list still updates the count.
			AppModel.Instance.InboxCounter.SetInboxChallengeItemsCount(message.TotalCount);
			AppModel.Instance.InboxCounter.SetChanged();
			AppModel.Instance.IncomingChallenges.SetChanged();
		}

		/// <summary>
		/// The cast throws InvalidCastException when the deserialized message is not a T.
		/// </summary>
		private static T Decode<T>(System.Collections.Generic.Dictionary<byte, object> parameters) where T : NetworkMessage
		{
			return (T)NetworkMessage.Deserialize(parameters);
		}
	}
}
