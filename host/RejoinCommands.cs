using PokerKO.Server;
using UnityEngine;

namespace PokerKO.Host
{
    // The host's commands for a dropped connection: the server drops the user's client, which logs in again (and goes
    // back to his table while his match runs); and for the app killed and opened again while the server runs on.
    public static class RejoinCommands
    {
        public static void Add(PokerServer server)
        {
            Player.AddCommand("drop", arg =>
            {
                var player = server.FindPlayer(AppModel.Instance.ActivePlayerId);
                if (player == null || !player.IsOnline)
                {
                    return "not connected";
                }
                server.DropPlayer(player.Person.Id);
                return "the connection of " + player.Person.Name + " is dropped";
            });
            Player.AddCommand("restart", arg =>
            {
                Player.Reset();
                GameStart.Start(server);
                return "the app starts again";
            });
        }
    }
}
