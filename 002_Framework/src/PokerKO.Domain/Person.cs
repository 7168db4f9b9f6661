/*
 * A player's profile and running statistics as a transfer object. Each field's hex index, not its
 * position in the class, is its wire key, so 0x16 to 0x18 sitting before 0x06 changes nothing.
 * Index 0x00 is the inherited Id. The three non-default constructors build a Person from core
 * values, from full statistics, or by copying another Person, and none of them chains to the
 * parameterless one.
 */
using System;
using PokerKO.TO;

namespace PokerKO.Domain
{
	public sealed class Person : DomainObject
	{
		[Field (0x02)]
		public string Name;

		[Field (0x05)]
		public AvatarType Avatar;
		
		[Field (0x16)]
		public string PictureUrl;

		[Field (0x17)]
		public string Email;

		[Field (0x18)]
		public int CurrentConsecutiveWins;
		
		[Field (0x06)]
		public int Experience;
		
		[Field (0x07)]
		public int Jokers;
		
		[Field (0x08)]
		public int Chips;
		
		[Field (0x09)]
		public int Level;

		[Field (0x0a)]
		public GameType Ring;

		[Field (0x0b)]
		public int RingLevel;

		// Stats
		[Field (0x0c)]
		public int HighestWin;
		
		[Field (0x0d)]
		public HandRankTO HighestHand;
		
		[Field (0x0e)]
		public int Wins;
	 
		[Field (0x0f)]
		public int Losses;
		
		[Field (0x10)]
		public int HandsWon;
		
		[Field (0x11)]
		public int HandsLost;
		
		[Field (0x12)]
		public int PerfectWins;
		
		[Field (0x13)]
		public int PerfectLosses;
		
		[Field (0x14)]
		public int ConsecutiveWins;
		
		[Field (0x15)]
		public int TotalChipsWon;
		
		public Person ()
		{
			// Gives a new Person a HighestHand from the start; deserialization keeps this default
			// whenever the data has no 0x0d entry.
			HighestHand = new HandRankTO (new HandRank ());
		}

		/// <summary>
		/// Sets Id and the core counters only. HighestHand stays null here because this constructor
		/// does not chain to the parameterless one, and the other statistics keep their defaults.
		/// </summary>
		public Person (string id, string name, AvatarType avatar, int experience, int jokers, int chips, int level,
		               GameType ring, int ringLevel, int wins, int losses, int perfectWins, int perfectLosses)
		{
			Id = id;
			Name = name;
			Avatar = avatar;
			Experience = experience;
			Jokers = jokers;
			Chips = chips;
			Level = level;
			Ring = ring;
			RingLevel = ringLevel;
			Wins = wins;
			Losses = losses;
			PerfectWins = perfectWins;
			PerfectLosses = perfectLosses;
		}
		
		/// <summary>
		/// Leaves Id, PictureUrl, Email and CurrentConsecutiveWins at their defaults, so Id is null
		/// until it is assigned.
		/// </summary>
		public Person (string name, AvatarType avatar, int experience, int jokers, int chips, int level, GameType ring,
		               int ringLevel, int highestWin, HandRank highestHand, int wins, int losses, int handsWon,
		               int handsLost, int perfectWins, int perfectLosses, int consecutiveWins, int totalChipsWon)
		{
			Name = name;
			Avatar = avatar;
			Experience = experience;
			Jokers = jokers;
			Chips = chips;
			Level = level;
			Ring = ring;
			RingLevel = ringLevel;
			HighestWin = highestWin;
			HighestHand = new HandRankTO (highestHand);
			Wins = wins;
			Losses = losses;
			HandsWon = handsWon;
			HandsLost = handsLost;
			PerfectWins = perfectWins;
			PerfectLosses = perfectLosses;
			ConsecutiveWins = consecutiveWins;
			TotalChipsWon = totalChipsWon;
		}

		/// <summary>
		/// Copies every field. HighestHand is rebuilt through HandRankTO.Convert into a new
		/// HandRankTO, so the copy does not hold other's HandRankTO reference.
		/// </summary>
		public Person (Person other)
		{
			Id = other.Id;
			Name = other.Name;
			Avatar = other.Avatar;
			PictureUrl = other.PictureUrl;
			Email = other.Email;
			CurrentConsecutiveWins = other.CurrentConsecutiveWins;
			Experience = other.Experience;
			Jokers = other.Jokers;
			Chips = other.Chips;
			Level = other.Level;
			Ring = other.Ring;
			RingLevel = other.RingLevel;
			HighestWin = other.HighestWin;
			Wins = other.Wins;
			Losses = other.Losses;
			HandsWon = other.HandsWon;
			HandsLost = other.HandsLost;
			PerfectWins = other.PerfectWins;
			PerfectLosses = other.PerfectLosses;
			ConsecutiveWins = other.ConsecutiveWins;
			TotalChipsWon = other.TotalChipsWon;
			HighestHand = new HandRankTO (HandRankTO.Convert (other.HighestHand));
		}
		
		public override string ToString ()
		{
			return string.Format ("[Person] Id:{0}, Name:{1}, Avatar:{2}, " +
			                      "Experience:{3},Jokers:{4},Chips:{5},Level:{6}",
			                      Id, Name, Avatar, Experience, Jokers, Chips, Level);
		}
	}
}
