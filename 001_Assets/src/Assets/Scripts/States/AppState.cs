/*
 * Common base for application states, giving each one access to the singleton AppController
 * through Controller.
 */
using DG.Tweening;
using SyroLio.Core;

namespace PokerKO.States
{
    public abstract class AppState : StateCommand
    {
        protected AppState()
        {
        }

        public AppController Controller
        {
            get { return MonoSingleton<AppController>.Instance; }
        }
    }
}
