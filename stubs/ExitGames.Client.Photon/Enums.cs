// Stand-in for the Photon client library (ExitGames.Client.Photon): the enums the game's network code uses.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0
    }

    // the level of a debug message (the stand-in sends none)
    public enum DebugLevel : byte
    {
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
        DisconnectByServer = 1041
    }
}
