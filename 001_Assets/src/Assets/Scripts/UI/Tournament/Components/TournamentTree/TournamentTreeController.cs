/*
 * Drives a bracket view made of a final match plus left and right arrays of rounds set in the
 * inspector. Applying a tree model gives every player slot a fresh user model. UpdateTree then
 * stores a tournament and raises a change, which rebuilds a match model for each match controller
 * by round and match position. A glow command started in OnStart and terminated on release
 * animates the glow graphics of all slots.
 */
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Commands;
using UnityEngine.UI;
using PokerKO.Domain;

namespace PokerKO.UI.Tournament.Components.TournamentTree
{
    public abstract class TournamentTreeController : MGComponentWithModel<TournamentTreeModel>
    {
        private const float kMinimalGlowingAlpha = 0.5f;
        private const float kMaximLGlowingAlpha = 1;
        private const float kGlowingDuration = 1;

        [UnityEngine.SerializeField]
        private TournamentMatchController _final;

        [UnityEngine.SerializeField]
        private TournamentRound[] _left;

        [UnityEngine.SerializeField]
        private TournamentRound[] _right;

        private GlowingCommand _glowingCommand;
        private List<TournamentUserController> _allUsers;

        /// <summary>
        /// Built on first use from the final's two slots, then every match of the right rounds
        /// followed by the left ones. The list is then cached, so later edits to the round lists
        /// are not picked up.
        /// </summary>
        private List<TournamentUserController> AllUsers
        {
            get
            {
                if (_allUsers == null)
                {
                    _allUsers = new List<TournamentUserController>();
                    _allUsers.Add(_final.PlayerTop);
                    _allUsers.Add(_final.PlayerBottom);
                    foreach (TournamentRound round in _right.Concat(_left))
                    {
                        foreach (TournamentMatchController match in round.Matches)
                        {
                            _allUsers.Add(match.PlayerTop);
                            _allUsers.Add(match.PlayerBottom);
                        }
                    }
                }

                return _allUsers;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            StartGlowingCommand();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            if (null != _glowingCommand)
                _glowingCommand.Terminate();
        }

        protected override void OnApplyModel(TournamentTreeModel model)
        {
            base.OnApplyModel(model);
            if (model == null)
                return;

            InitializePlayers(model);
        }

        protected override void OnModelChanged(TournamentTreeModel model)
        {
            // Nothing is bound until UpdateTree has supplied a tournament.
            if (model.Tournament == null)
                return;

            _final.Model = new TournamentMatchModel(model.GameType, model.Tournament.Final, model.Tournament);

            // Rounds map by position: Left[i].Matches[j] goes to _left[i].Matches[j]. Each
            // serialized round therefore needs at least as many match controllers as the matching
            // tournament round has matches, and the same holds on the right.
            for (int i = 0; i < model.Tournament.Left.Length; i++)
            {
                for (int j = 0; j < model.Tournament.Left[i].Matches.Length; j++)
                    _left[i].Matches[j].Model = new TournamentMatchModel(model.GameType, model.Tournament.Left[i].Matches[j], model.Tournament);
            }

            for (int i = 0; i < model.Tournament.Right.Length; i++)
            {
                for (int j = 0; j < model.Tournament.Right[i].Matches.Length; j++)
                    _right[i].Matches[j].Model = new TournamentMatchModel(model.GameType, model.Tournament.Right[i].Matches[j], model.Tournament);
            }
        }

        public void UpdateTree(Domain.Tournament tournament)
        {
            Model.UpdateTournament(tournament);
            Model.SetChanged();
        }

        private void StartGlowingCommand()
        {
            List<Graphic> glowingImages = new List<Graphic>();

            glowingImages.AddRange(_final.PlayerTop.GlowingImages);
            glowingImages.AddRange(_final.PlayerBottom.GlowingImages);

            foreach (TournamentRound round in _right.Concat(_left))
            {
                foreach (TournamentMatchController match in round.Matches)
                {
                    glowingImages.AddRange(match.PlayerTop.GlowingImages);
                    glowingImages.AddRange(match.PlayerBottom.GlowingImages);
                }
            }

            // Each slot adds its four glow graphics, whose alpha is animated between 0.5 and 1
            // with a duration setting of 1.
            _glowingCommand = gameObject.ExecuteCommand<GlowingCommand>(
                                         new GlowingCommandParams(kMinimalGlowingAlpha, kMaximLGlowingAlpha,
                                                                  kGlowingDuration, true, glowingImages.ToArray()));
        }

        /// <summary>
        /// This is the only place that creates user models. ConnectorWasFilled and loaded profiles
        /// therefore survive UpdateTree, which only rebuilds match models over the existing user
        /// models.
        /// </summary>
        private void InitializePlayers(TournamentTreeModel model)
        {
            foreach (TournamentUserController userController in AllUsers)
            {
                userController.Model = new TournamentUserModel(model.GameType);
            }
        }
    }

    /// <summary>
    /// Serializable so a round's match controllers can be assigned in the inspector.
    /// </summary>
    [System.Serializable]
    public sealed class TournamentRound
    {
        [UnityEngine.SerializeField]
        private List<TournamentMatchController> _matches = new List<TournamentMatchController>();

        public List<TournamentMatchController> Matches
        {
            get { return _matches; }
        }
    }
}
