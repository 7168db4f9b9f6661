/*
 * Deals opponent cards by flying the target from either the deck mount point or the enemy top-card
 * mount point back to the target's own current position.
 */
using SyroLio.Core;
using PokerKO.UI.Game.Commands;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer.Strategies
{
	public class EnemyCardPlayerStrategy: CardPlayerStrategy
	{
		public override StateCommand DealCard(GameSceneController sceneController, CardPlayerController controller, Transform target, bool isDeckMountPoint = false)
		{
			var mountPoint = isDeckMountPoint ? sceneController.View.DeckController.DeckMountPoint : sceneController.View.DeckController.EnemyTopCardMountPoint;
			return controller.ExecuteFlyCardCommand(new FlyCardCommandParams(target, mountPoint, target));
		}
	}
}
