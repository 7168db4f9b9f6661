// Stand-in for the game's server: the debug panel's operations (ChangeServerSettings, UpdatePerson), open to a
// player whose permission level is above 0, and the setting that gives that level.
using ExitGames.Client.Photon;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Debug;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        // The permission level (login's AccountPermissionLevel) of each player this server creates: the host's
        // setting; 0, no debug panel, unless set.
        public int NewPlayerPermissionLevel { get; set; }

        private void AddDiagnosticOperations()
        {
            _handlers[OperationCode.ChangeServerSettings] = ChangeServerSettings;
        }

        private static void RequirePermission(ServerPlayer player)
        {
            if (player.PermissionLevel <= 0)
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no permission for debug operations");
            }
        }

        // each flag resets that part of the player's state
        private NetworkMessage ChangeServerSettings(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<ChangeServerSettingsMessage>(request);
            RequirePermission(player);
            if (message.ResetGiftsCooldown)
            {
                player.GiftsSent.Clear();
                player.GiftRequestsSent.Clear();
            }
            if (message.ResetGifts)
            {
                player.Gifts.Clear();
            }
            if (message.ResetChallenges)
            {
                player.Challenges.Clear();
            }
            if (message.ResetDailyBonusTimer)
            {
                player.NextDailyBonus = Now;
            }
            if (message.ResetHourlyBonusTimer)
            {
                player.NextHourlyBonus = Now;
            }
            return new ResponseMessage("server settings changed");
        }
    }
}
