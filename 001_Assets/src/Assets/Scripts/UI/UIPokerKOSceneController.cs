/*
 * Generic scene controller base that owns a StateMachine built with itself as container. Strategy
 * casts the base _strategy with as, so it reads null when the strategy is not a TStrategyType.
 * Next is a virtual no-op for subclasses.
 */
using SyroLio.Core;

namespace PokerKO.UI
{
	public abstract class UIPokerKOSceneController<TStrategyType> : SyroLio.UI.UISceneController, IStateMachineContainer where TStrategyType : SyroLio.UI.UIControllerStrategy
	{
		public readonly StateMachine StateMachine;

		protected UIPokerKOSceneController()
		{
			StateMachine = new StateMachine(this);
		}

		public TStrategyType Strategy
		{
			get { return _strategy as TStrategyType; }
		}

		public virtual void Next(StateCommand previousState)
		{
		}

		public UnityEngine.GameObject GameObject
		{
			get { return gameObject; }
		}
	}
}
