/*
 * The reply to collecting the hourly bonus, carrying the chips granted.
 */
namespace PokerKO.Net.Messages.CollectHourlyBonus
{
	public sealed class CollectHourlyBonusResponseMessage : NetworkMessage
	{
		[Field (0x00)]
		public int ChipsAmount;

		public CollectHourlyBonusResponseMessage ()
		{
		}
	}
}
