/*
 * Binds one bracket match to its two player slots. Applying a match model refreshes each slot's
 * user model with this match's scores and flags. If the slot's player is new, it also requests
 * that player's profile. The profile arrives later and is stored in the same user model, which
 * then notifies its view.
 */
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.Net;
using PokerKO.Net.Commands;
using PokerKO.Net.Messages.GetPersonProfile;
using PokerKO.Domain;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public sealed class TournamentMatchController : MGComponentWithModel<TournamentMatchModel>
    {
        [UnityEngine.SerializeField]
        private TournamentUserController _playerTop;

        [UnityEngine.SerializeField]
        private TournamentUserController _playerBottom;

        public TournamentUserController PlayerTop
        {
            get { return _playerTop; }
        }

        public TournamentUserController PlayerBottom
        {
            get { return _playerBottom; }
        }

        protected override void OnApplyModel(TournamentMatchModel model)
        {
            base.OnApplyModel(model);
            if (model == null)
                return;

            AssignUserData(_playerTop.Model, model.Match.Player1, model.Tournament, model.Match);
            AssignUserData(_playerBottom.Model, model.Match.Player2, model.Tournament, model.Match);
        }

        /// <summary>
        /// All work happens in OnApplyModel, so change notifications on the match model do nothing
        /// here.
        /// </summary>
        protected override void OnModelChanged(TournamentMatchModel model)
        {

        }

        private void AssignUserData(TournamentUserModel userModel, string userId, Domain.Tournament tournament, Domain.Match match)
        {
            // A profile is requested only when the slot has no user or holds a different player,
            // and never for an empty id. An unchanged player keeps the profile already loaded.
            if (userModel.User == null || userModel.User.Id != userId)
            {
                if (!string.IsNullOrEmpty(userId))
                {
                    MonoSingleton<PokerApp>.Instance.GetProfile(userId).AddResponder(new Responder<PokerRemoteCommand>((c) =>
                    {
                        OnUserLoaded(userModel, c);
                    }));
                }
            }

            // Scores and win/loss flags are updated on every apply, whether or not a profile
            // request went out.
            userModel.AssignData(userId, tournament, match);
            userModel.SetChanged();
        }

        private void OnUserLoaded(TournamentUserModel tournamentUserModel, PokerRemoteCommand command)
        {
            // Expects a profile response and wraps its person in a new ExtendedUser before
            // assigning it.
            Person person = (command.ResponseMessage as GetPersonProfileResponseMessage).Person;

            ExtendedUser user = new ExtendedUser();
            user.UpdateProfile(person);

            tournamentUserModel.AssignData(user);
            tournamentUserModel.SetChanged();
        }
    }
}
