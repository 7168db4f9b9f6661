// Stand-in for the Photon client library (ExitGames.Client.Photon): the enums the game's network code uses.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }

    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }

    public enum PeerStateValue : byte
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 3,
        Disconnecting = 4
    }

    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041
    }
}
