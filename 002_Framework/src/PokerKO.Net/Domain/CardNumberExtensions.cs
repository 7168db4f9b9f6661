using System.ComponentModel;

namespace PokerKO.Domain
{
	public static class CardNumberExtensions
	{
		// the [Description] of the card number ("2" ... "10", "J", "Q", "K", "A")
		public static string GetDescription (this CardNumber number)
		{
			var field = typeof(CardNumber).GetField (number.ToString ());
			var attribute = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute (field, typeof(DescriptionAttribute));
			return attribute == null ? number.ToString () : attribute.Description;
		}
	}
}
