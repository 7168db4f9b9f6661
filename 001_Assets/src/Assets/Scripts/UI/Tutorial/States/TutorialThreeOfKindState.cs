/*
 * A SimpleTutorialState that passes the aces text and reports row 0 from GetActiveArrowRows.
 */
namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialThreeOfKindState : SimpleTutorialState
	{
		public TutorialThreeOfKindState()
			: base(AppConfig.TextsConfig.Config.TutorialStrings.SelectPrimaryHandFirstLine, 
				AppConfig.TextsConfig.Config.TutorialStrings.Aces)
		{

		}

		protected override int[] GetActiveArrowRows()
		{
			return new int[] {0};
		}
	}
}
