/*
 * Hides the scene's select-hand message and shows the try-on-your-own message from args[1]'s
 * scene. It never finishes itself; the message stays until the state's resources are released,
 * which hides it.
 */
using PokerKO.UI.Game;
using PokerKO.UI.Tutorial.Components;

namespace PokerKO.UI.Tutorial.States
{
	public sealed class TutorialTryOnYourOwnState : TutorialState
	{
		public TutorialTryOnYourOwnState()
		{

		}

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			(args[1] as GameSceneController).View.SelectHandMessageController.gameObject.SetActive(false);
			Controller.ShowCustomTutorialMessage<TutorialTryOnYourOwnMessageController>();
		}

		protected override void OnReleaseResourcesWithModel()
		{
			base.OnReleaseResourcesWithModel();

			Controller.HideCustomTutorialMessage();
		}
	}
}
