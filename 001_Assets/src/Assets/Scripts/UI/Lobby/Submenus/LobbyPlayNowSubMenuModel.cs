/*
 * Tracks the buy-in chosen in the quick-play window as an index into the player's AvailableStakes.
 * The start index is the default stake index when the player's chips cover the default stake,
 * otherwise 0. IncreaseBuyIn and DecreaseBuyIn move the index by one with no bounds check, so
 * callers check BuyInIncreasable and BuyInDecreasable first.
 */
using SyroLio.Core;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby.Submenus
{
	public sealed class LobbyPlayNowSubMenuModel : Observable
	{
		public readonly PlayerProfile Player;
		public readonly IncomingChallenges IncomingChallengesModel;
		public readonly bool IsTitleVisible;
		public MatchSettings MatchSettings;

		public LobbyPlayNowSubMenuModel(PlayerProfile player, IncomingChallenges incomingChallengesModel, 
			bool isTitleVisible)
		{
			Player = player;
			CurrentStakeIndex = player.StakeInfo.DefaultStake <= Player.Stats.Chips ?
				player.StakeInfo.DefaultStakeIndex : 0;
			IncomingChallengesModel = incomingChallengesModel;
			IsTitleVisible = isTitleVisible;
		}

		public LobbyPlayNowSubMenuModel(PlayerProfile player, MatchSettings matchSettings, 
			IncomingChallenges incomingChallengesModel, bool isTitleVisible) : 
			this(player, incomingChallengesModel, isTitleVisible)
		{
			MatchSettings = matchSettings;
		}

		public int CurrentStakeIndex { get; private set; }
		public int CurrentBuyIn { get { return Player.StakeInfo.AvailableStakes[CurrentStakeIndex]; } }
		public bool BuyInIncreasable
		{
			get
			{
				// With stakes {100, 500, 1000} and 600 chips: at index 0, 0 < 2 and 600 is not
				// below 500, so true; at index 1, 600 is below 1000, so false.
				return CurrentStakeIndex < Player.StakeInfo.AvailableStakes.Length - 1 &&
					!(Player.Stats.Chips < Player.StakeInfo.AvailableStakes[CurrentStakeIndex + 1]);
			}
		}
		public bool BuyInDecreasable { get { return CurrentStakeIndex > 0; } }

		public void IncreaseBuyIn()
		{
			CurrentStakeIndex++;
		}

		public void DecreaseBuyIn()
		{
			CurrentStakeIndex--;
		}
	}
}
