/*
 * A debug request whose flags each ask the server to reset one cooldown, timer or collection, such
 * as gifts or challenges.
 */
namespace PokerKO.Net.Messages.Debug
{
	public sealed class ChangeServerSettingsMessage : NetworkMessage
	{
		[Field (0x00)]
		public bool ResetGiftsCooldown;

		[Field (0x01)]
		public bool ResetGifts;

		[Field (0x02)]
		public bool ResetChallenges;

		[Field (0x03)]
		public bool ResetDailyBonusTimer;

		[Field (0x04)]
		public bool ResetHourlyBonusTimer;

		public ChangeServerSettingsMessage ()
		{
		}
	}
}
