using System;
using System.Linq;

namespace SyroLio.UI
{
    // How a controller behaves in a mode of the app (e.g. normal play or the tutorial); UIManager gives each controller its own.
    public abstract class UIControllerStrategy
    {
        public UIController UIController { get; private set; }

        internal void SetController(UIController controller)
        {
            UIController = controller;
        }
    }

    public abstract class UIControllerStrategyTyped<T> : UIControllerStrategy where T : UIController
    {
        public T Controller
        {
            get { return (T)UIController; }
        }
    }

    public abstract class UIControllerStrategyFactory
    {
        public abstract UIControllerStrategy CreateStrategy(UIController controller);
    }

    // Gives a controller the strategy its class names: the UIControllerStrategy type argument of its generic base
    // (e.g. GameStrategy for a controller deriving from a Controller<GameStrategy>).
    public class DefaultAppStrategyFactory : UIControllerStrategyFactory
    {
        public override UIControllerStrategy CreateStrategy(UIController controller)
        {
            for (var type = controller.GetType(); type != null; type = type.BaseType)
            {
                if (!type.IsGenericType)
                {
                    continue;
                }

                var strategyType = type.GetGenericArguments().FirstOrDefault(
                    a => typeof(UIControllerStrategy).IsAssignableFrom(a) && !a.IsAbstract && !a.IsGenericParameter);
                if (strategyType != null)
                {
                    return (UIControllerStrategy)Activator.CreateInstance(strategyType);
                }
            }

            return null;
        }
    }

    // An object that can change the strategies of the app (e.g. the tutorial); UIManager asks each live one.
    public interface UIManagerHandler
    {
        UIControllerStrategyFactory GetStrategyFactory();
    }
}
