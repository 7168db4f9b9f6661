/*
 * A login reply with account state, bonus counts, server and config versions, the config objects,
 * permission level and location, at contiguous indices 0x00 to 0x10; ResponseMessage adds its text
 * at 0xFD.
 */
using PokerKO.Domain;
using PokerKO.Configs;

namespace PokerKO.Net.Messages.Login
{
	public sealed class LoginResponseMessage : ResponseMessage
	{
		[Field (0x00)]
		public bool IsNew;

		[Field (0x01)]
		public int ChallengeCount;
		
		[Field (0x02)]
		public PersonProfile Profile;
	
		[Field (0x03)]
		public Person Person;
		
		[Field (0x04)]
		public int GiftCount;
		
		[Field (0x05)]
		public int DailyBonus;

		[Field (0x06)]
		public int HourlyBonus;
		
		[Field (0x07)]
		public int ServerVersion;
		
		[Field (0x08)]
		public DailyBonusConfig DailyBonusConfig;

		[Field (0x09)]
		public ExperienceConfig ExperienceConfig;

		[Field (0x0a)]
		public HourlyBonusConfig HourlyBonusConfig;

		[Field (0x0b)]
		public StakesConfig StakesConfig;

		[Field (0x0c)]
		public TournamentInfoConfig TournamentInfoConfig;

		[Field (0x0d)]
		public TextsConfig TextsConfig;
		
		[Field (0x0e)]
		public int ConfigVersion;

		[Field (0x0f)]
		public int AccountPermissionLevel;

		[Field (0x10)]
		public PlayerLocation Location;

		public LoginResponseMessage ()
		{
		}

		/// <summary>
		/// Sets only Person; every other field keeps its default.
		/// </summary>
		public LoginResponseMessage (Person person)
		{
			Person = person;
		}
	}
}
