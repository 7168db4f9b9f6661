/*
 * Per-side policy for a card player. Subclasses define how a card is dealt. The defaults enable
 * last-card auto-turn, use the configured maximum turn duration and keep turn-time visualization
 * off.
 */
using SyroLio.Core;
using PokerKO.UI.Game.Commands;
using UnityEngine;

namespace PokerKO.UI.Game.CardPlayer.Strategies
{
	public abstract class CardPlayerStrategy
	{
		public abstract StateCommand DealCard(GameSceneController sceneController, CardPlayerController controller, Transform target, bool isDeckMountPoint = false);

		public virtual bool LastCardAutoturnEnabled()
		{
			return true;
		}

		public virtual int GetMaxTurnDuration()
		{
			return AppConfig.GameConfig.MaxTurnDuration;
		}

		public virtual bool TurnTimeVisualizationEnabled()
		{
			return false;
		}
	}
}
