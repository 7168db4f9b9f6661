/*
 * Asks the FacebookController for the user's email, stores it in AppModel.Email with SetChanged,
 * and finishes successfully. If the load fails, it finishes with false and leaves the model
 * unchanged.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using PokerKO.UI.Components;

using DG.Tweening;
using Facebook.Unity;
using UnityEngine;

namespace PokerKO.UI.Commands
{
    public class LoadFacebookEmailCommand : StateCommand
    {
        public LoadFacebookEmailCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            
            // The same handler is passed for both outcomes, so OnEmailLoaded checks
            // FinishedWithSuccess itself.
            MonoSingleton<FacebookController>.Instance.LoadEmail().AddResponder(new Responder<FacebookLoadEmailCommand>(OnEmailLoaded, OnEmailLoaded));
        }

        private void OnEmailLoaded(FacebookLoadEmailCommand command)
        {
            if (!command.FinishedWithSuccess)
            {
                FinishCommand(false);
                return;
            }
            
            AppModel.Instance.Email = command.CommandResult;
            AppModel.Instance.SetChanged();

            FinishCommand();
        }
    }
}
