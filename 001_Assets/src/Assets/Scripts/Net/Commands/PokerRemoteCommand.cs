/*
 * Sends one Photon operation and waits for its matching response. Serialized message parameters go
 * out on the peer. The command finishes unsuccessfully on timeout, disconnect, a nonzero return
 * code or a FaultMessage reply. Handlers subscribed in OnStart are removed in OnReleaseResources.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SyroLio.Core;
using SyroLio.Net;
using PokerKO.Domain;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Login;

namespace PokerKO.Net.Commands
{
	public class PokerRemoteCommand : global::PokerState
	{
		#region Constants
		/// <summary>
		/// Seconds to wait for a matching response before the scheduled update fails the command.
		/// </summary>
		private const float kMaxCommandDuration = 15.0f;
		#endregion

		#region Member Variables
		private OperationCode _code;
		private NetworkMessage _message;
		#endregion

		#region Properties
		public OperationResponse Response { get; private set; }

		public NetworkMessage ResponseMessage { get; private set; }
		#endregion

	    #region Commands

	    protected override void OnStart(params object[] args)
	    {
			base.OnStart(args);

			ScheduleUpdate(kMaxCommandDuration, true);

			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			
		    // args[0] must be a boxed byte, because unboxing a boxed int to byte throws
		    // InvalidCastException.
		    _code = (OperationCode)(byte)args[0];

	        if (args.Length > 1)
			{
				_message = (NetworkMessage)args[1];
				if(_message != null)
				{
					// Without a message, the operation is sent with an empty parameter dictionary.
					parameters = TransferObject.Serialize(_message);
				}
			}

	        // Subscribes before sending so a fast response is not missed.
	        App.ResponseReceived += OnOperationResponse;
			
			App.Disconnected += OnDisconnected;

			// if Photon hasn't yet been connected, we should not attempt to send this remote op.
			if (App.IsConnected)
		    {
				App.Peer.OpCustom((byte) _code, parameters, true);
			}
			else
			{
				UnityEngine.Debug.Log(System.String.Format("PokerRemoteCommand failed. App is not connected"));
			    // When not connected, no request is sent and the command fails at once.
			    FinishCommand(false);
			}
	    }
		#endregion

		private void OnDisconnected()
		{
			UnityEngine.Debug.Log(System.String.Format("PokerRemoteCommand failed. On Disconnected"));
			FinishCommand(false);
		}

		private void OnOperationResponse(OperationResponse response)
	    {
	        // if this is the operation we're waiting for, report it upwards and carry on with execution.
	        if (response.OperationCode == (int)_code)
	        {
				if (response.ReturnCode == 0)
				{
					var message = NetworkMessage.Deserialize(response.Parameters);
					// When this command sent a message, a reply whose Id differs is ignored. This
					// stops two commands sharing an operation code from consuming each other's
					// response.
					if (_message != null && message.Id != _message.Id)
					{
						return;
					}
					else
					{
						Response = response;
						ResponseMessage = message;
					}
				}
				else
				{
					// On a nonzero return code, no message is deserialized, so ResponseMessage
					// stays unset.
					Response = response;
					UnityEngine.Debug.Log("Command:" + _code + " result:" + Response.ReturnCode);
				}
				// Success requires return code 0 and a reply that is not a FaultMessage.
				bool success = Response.ReturnCode == 0;
				if (ResponseMessage != null && ResponseMessage is FaultMessage) 
				{
					UnityEngine.Debug.Log(System.String.Format("PokerRemoteCommand failed. ResponseMessage is FaultMessage"));
					success = false;
				}
				if (Response.ReturnCode != 0) 
				{
					UnityEngine.Debug.Log(System.String.Format("PokerRemoteCommand failed. Response.ReturnCode != 0"));
				}
	            // Cancels the timeout so OnScheduledUpdate cannot fail an already finished
	            // command.
	            UnscheduleUpdate();
				FinishCommand(success);
	        }
	    }

	    protected override void OnReleaseResources()
	    {
	        base.OnReleaseResources();
	        // Removes the timer and both event handlers, so the command no longer reacts to later
	        // responses or disconnects.
	        UnscheduleUpdate();
			App.Disconnected -= OnDisconnected;
	        App.ResponseReceived -= OnOperationResponse;
	    }

	    protected override void OnScheduledUpdate()
	    {
	        base.OnScheduledUpdate();
			UnscheduleUpdate();
			UnityEngine.Debug.Log(System.String.Format("PokerRemoteCommand failed. Timed out."));
			FinishCommand(false);
	    }
	}
}
