// Stand-in for the Photon client library (ExitGames.Client.Photon): the request, response and event containers.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        // a readable dump for the log
        public string Serialize()
        {
            return string.Format("OperationResponse {0}: ReturnCode {1} ({2}) {3}", OperationCode, ReturnCode, DebugMessage, Dump(Parameters));
        }

        internal static string Dump(object value)
        {
            var dictionary = value as Dictionary<byte, object>;
            if (dictionary == null)
            {
                return value == null ? "null" : value.ToString();
            }
            return "{" + string.Join(", ", dictionary.Select(p => p.Key + ": " + Dump(p.Value))) + "}";
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;

        public override string ToString()
        {
            return string.Format("Event {0}: {1}", Code, OperationResponse.Dump(Parameters));
        }
    }

    /// <summary>
    /// Photon's listener interface also declares DebugReturn(DebugLevel, string), which this stub
    /// leaves out.
    /// </summary>
    public interface IPhotonPeerListener
    {
        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }
}
