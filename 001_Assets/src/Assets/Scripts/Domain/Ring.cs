/*
 * The player's active ring, stored as a game type and a level. A new Ring defaults to RomeCasino
 * at level 0.
 */
namespace PokerKO.Domain
{
	public sealed class Ring : DomainObject
	{
		public GameType ActiveRingType;
		public int ActiveRingLevel;

		public Ring() 
		{
			ActiveRingType = GameType.RomeCasino;
			ActiveRingLevel = 0;
		}

		public Ring(GameType activeRingType, int activeRingLevel)
		{
			SetActiveRing(activeRingType, activeRingLevel);
		}

		public void SetActiveRing(GameType activeRingType, int level)
		{
			ActiveRingType = activeRingType;
			ActiveRingLevel = level;
		}
	}
}
