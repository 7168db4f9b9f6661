/*
 * Flags for which events auto-publish a story. Tournament wins and perfect wins default to on,
 * while daily bonus and game wins default to off.
 */
using SyroLio.Core;

namespace PokerKO.Domain
{
	public class FacebookAutoPublishStoriesPresets : Observable
	{
		public bool DailyBonus;
		public bool GameWin;
		public bool TournamentWin = true;
		public bool PerfectWin = true;
		public FacebookAutoPublishStoriesPresets () 
		{ 
		}
	}
}
