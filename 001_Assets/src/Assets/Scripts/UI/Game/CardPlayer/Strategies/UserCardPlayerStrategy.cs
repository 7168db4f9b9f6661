/*
 * Deals the user's cards by flying them from the deck or the user top-card mount point to the
 * target's own position. It also disables last-card auto-turn, so the hand selection command's
 * automatic placement is skipped for this strategy.
 */
using SyroLio.Core;
using PokerKO.UI.Game.Commands;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer.Strategies
{
	public class UserCardPlayerStrategy: CardPlayerStrategy
	{
		public override StateCommand DealCard(GameSceneController sceneController, CardPlayerController controller, Transform target, bool isDeckMountPoint = false)
		{
			var mountPoint = isDeckMountPoint ? sceneController.View.DeckController.DeckMountPoint : sceneController.View.DeckController.UserTopCardMountPoint;
			return controller.ExecuteFlyCardCommand(new FlyCardCommandParams(target, mountPoint, target));
		}

		public override bool LastCardAutoturnEnabled()
		{
			return false;
		}
	}
}
