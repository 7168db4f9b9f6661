namespace PokerKO.UI.Components
{
	public sealed class InformationWindowControllerParams
	{
		public readonly string TitleText;
		public readonly string DescriptionText;
		// false: the window has no OK button and stays until the code closes it
		public readonly bool IsClosable;

		public InformationWindowControllerParams(string titleText, string descriptionText, bool isClosable)
		{
			this.TitleText       = titleText;
			this.DescriptionText = descriptionText;
			this.IsClosable      = isClosable;
		}
	}
}
