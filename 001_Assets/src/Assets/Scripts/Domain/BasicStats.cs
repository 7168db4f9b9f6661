/*
 * Holds a player's chip balance, level and win, loss and KO tallies as public fields. Its
 * constructors take explicit values, start every field at zero, or copy each field from another
 * instance.
 */
namespace PokerKO.Domain
{
	public sealed class BasicStats : DomainObject
	{
		public int Chips;
		public int Level;
		public int Victories;
		public int Losses;
		public int KOVictories;
		public int KOLosses;

		public BasicStats (int chips, int level, int victories, int losses, int kOVictories, int kOLosses)
		{
			this.Chips = chips;
			this.Level = level;
			this.Victories = victories;
			this.Losses = losses;
			this.KOVictories = kOVictories;
			this.KOLosses = kOLosses;
		}

		public BasicStats()
		{
			Chips = 0;
			Level = 0;
			Victories = 0;
			Losses = 0;
			KOVictories = 0;
			KOLosses = 0;
		}

		public BasicStats (BasicStats other)
			: this(other.Chips, other.Level, other.Victories, other.Losses, other.KOVictories, other.KOLosses)
		{
			
		}

		public void SetChipsAmount(int newChipsAmount)
		{
			Chips = newChipsAmount;
		}

		/// <summary>
		/// Subtracts the amount as given, with no check against the current balance, so consuming
		/// 150 from 100 chips leaves -50.
		/// </summary>
		public void ConsumeChips(int amount)
		{
			Chips -= amount;
		}
	}
}
