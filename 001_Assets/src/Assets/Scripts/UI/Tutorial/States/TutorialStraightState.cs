/*
 * A SimpleTutorialState that passes the straight text and reports row 2 from GetActiveArrowRows.
 */
namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialStraightState : SimpleTutorialState
	{
		public TutorialStraightState()
			: base(AppConfig.TextsConfig.Config.TutorialStrings.SelectPrimaryHandFirstLine, 
				AppConfig.TextsConfig.Config.TutorialStrings.Straight)
		{

		}

		protected override int[] GetActiveArrowRows()
		{
			return new int[] {2};
		}
	}
}
