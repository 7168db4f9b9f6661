/*
 * Loads the active player's first name from Facebook and capitalizes its first letter. It stores
 * the name with a local avatar in the player profile, then pushes the profile to the server
 * through GameService and finishes with that call's outcome. A failed name load finishes with
 * false before the profile is touched.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using PokerKO.Domain;
using PokerKO.UI.Game;

using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PokerKO.UI.Commands
{
    public sealed class UpdateProfileWithFacebookName : StateCommand
    {
        public UpdateProfileWithFacebookName()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoSingleton<FacebookController>.Instance.LoadFirstName(new FacebookLoadUserCommandParams(AppModel.Instance.ActivePlayerId, AppConfig.FacebookConfig.kProfilePictureSize)).AddResponder(new Responder<FacebookLoadFirstNameCommand>(OnFirstNameLoadFinished));
        }

        private void OnFirstNameLoadFinished(FacebookLoadFirstNameCommand command)
        {
            if (!command.FinishedWithSuccess)
            {
                FinishCommand(false);
                return;
            }

            string name = command.CommandResult;

            // Capitalizes only the first character, so "anna" becomes "Anna"; the name must be
            // non-empty for the index to succeed.
            string firstLetter = name[0].ToString();
            name = name.Remove(0, 1);
            firstLetter = firstLetter.ToUpper();
            name = name.Insert(0, firstLetter);

            // The avatar is reset to a local one with an empty reference before the new name is
            // set and observers are notified.
            AppModel.Instance.PlayerProfile.SetNewAvatar(AvatarType.Local, string.Empty);
            AppModel.Instance.PlayerProfile.SetNewName(name);
            AppModel.Instance.PlayerProfile.SetChanged();

            GameService.UpdateRemoteProfile().AddResponder(new Responder<Net.Commands.PokerRemoteCommand>(OnProfileUpdateSuccess, OnProfileUpdateFault));
        }

        private void OnProfileUpdateSuccess(Net.Commands.PokerRemoteCommand obj)
        {
            FinishCommand();
        }

        private void OnProfileUpdateFault(Net.Commands.PokerRemoteCommand obj)
        {
            FinishCommand(false);
        }
    }
}
