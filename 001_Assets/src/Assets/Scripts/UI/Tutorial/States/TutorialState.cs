/*
 * Common base tying every tutorial step to TutorialManager as its controller.
 */
using SyroLio.Core;

namespace PokerKO.UI.Tutorial.States
{
	public abstract class TutorialState : StateWithTypeCommand<TutorialManager>
	{
		protected TutorialState()
		{
			
		}
	}
}
