/*
 * The stakes a player may choose and which one is preselected; both derived values read 0 when no
 * stakes are set.
 */
using System.Linq;

namespace PokerKO.Domain
{
	public sealed class StakeInfo : TransferObject
	{
		[Field (0x00)]
		public int[] AvailableStakes;

		[Field (0x01)]
		public int DefaultStakeIndex;

		public StakeInfo ()
		{
		}

		public StakeInfo (int[] availableStakes, int defaultStakeIndex)
		{
			AvailableStakes = availableStakes;
			DefaultStakeIndex = defaultStakeIndex;
		}

		public int DefaultStake {
			// DefaultStakeIndex must lie within AvailableStakes; stakes {10, 50, 100} with index 1
			// give 50.
			get { return AvailableStakes == null ? 0 : AvailableStakes [DefaultStakeIndex]; }
		}

		public int MaxStake {
			get { return AvailableStakes == null ? 0 : AvailableStakes.Max (); }
		}
	}
}
