/*
 * Checks framework behaviour the game relies on: commands reporting success or fault to their
 * responders, the state machine releasing a state on a switch and handing a finished one to its
 * container, models pushing changes to the component showing them, and AppModel surviving a save
 * and load. Tests call Player.Reset and build objects directly; Icons supplies child Image objects
 * for SignalVisualisationCommand, and TestContainer and InboxCounterView are minimal
 * implementations of the framework's container and model-view types.
 */
using System.Collections.Generic;
using PokerKO.Domain;
using PokerKO.Net.Commands;
using PokerKO.UI.Lobby.Commands;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PokerKO.Tests
{
    // The rules of the maker's framework (SyroLio) the game's jobs rest on, run on the engine stand-in.
    public class SyroLioTests
    {
        [Fact]
        public void CommandCallsItsResponderOnSuccessAndOnFault()
        {
            Player.Reset();
            var host = new GameObject("Host");
            var results = new List<string>();

            // AskFriendForGiftCommand finishes with success after its scheduled update
            var gift = MonoCommand.ExecuteOn<AskFriendForGiftCommand>(host);
            gift.AsyncToken.AddResponder(new Responder<StateCommand>(c => results.Add("gift done"), c => results.Add("gift failed")));
            Assert.True(gift.IsRunning);
            // One second is enough for the gift command's scheduled update to finish it.
            Player.Wait(1f);
            Assert.Equal(new[] { "gift done" }, results);
            Assert.True(gift.FinishedWithSuccess);

            // a responder added after the end is answered at once
            gift.AsyncToken.AddResponder(new Responder<StateCommand>(c => results.Add("late")));
            Assert.Equal("late", results[1]);

            // SignalVisualisationCommand runs until stopped; stopped with notice, it ends with a fault
            var signal = MonoCommand.ExecuteOn<SignalVisualisationCommand>(host, new object[] { Icons(host, 3) });
            signal.AsyncToken.AddResponder(new Responder<StateCommand>(c => results.Add("signal done"), c => results.Add("signal failed")));
            Player.Wait(1f);
            // Terminate(true) ends the command with a fault, so the third result is the failure
            // callback.
            signal.Terminate(true);
            Assert.Equal("signal failed", results[2]);
            Assert.False(signal.FinishedWithSuccess);
            Assert.False(signal.IsRunning);
        }

        [Fact]
        public void StateMachineReleasesTheOldStateWhenSwitching()
        {
            Player.Reset();
            var container = new GameObject("Container").AddComponent<TestContainer>();
            var icons = Icons(container.gameObject, 3);

            var signal = container.StateMachine.ApplyState<SignalVisualisationCommand>(new object[] { icons });
            Player.Wait(1.2f);
            Assert.True(signal.IsRunning);
            // After 1.2 s exactly one arc is enabled, the third.
            Assert.Single(icons, i => i.enabled);
            Assert.True(icons[2].enabled);

            // the next state releases the signal: its arcs stop moving and its component goes
            var gift = container.StateMachine.ApplyState<AskFriendForGiftCommand>();
            Assert.False(signal.IsRunning);
            Assert.Same(gift, container.StateMachine.CurrentState);
            Player.Wait(1f);
            // The third arc stays as it was after the switch, so the released command no longer
            // changes the icons.
            Assert.True(icons[2].enabled);
            Assert.Null(container.GetComponent<SignalVisualisationCommand>());

            // a state that finishes by itself hands over to its container
            Assert.Same(gift, container.Finished);
            Assert.Null(container.StateMachine.CurrentState);
        }

        [Fact]
        public void ModelChangeReachesTheComponentShowingIt()
        {
            Player.Reset();
            var counter = new InboxCounter();
            counter.SetInboxGiftItemsCount(2);
            var view = new GameObject("InboxCounter").AddComponent<InboxCounterView>();

            // a component shows its model once started
            view.Model = counter;
            // Setting the model shows nothing until a frame starts the component.
            Assert.Null(view.Shown);
            Player.Frame();
            Assert.Equal("2", view.Shown);

            counter.IncrementInboxChallengeItemsCount();
            // SetChanged pushes the new total of 3 at once, without a frame.
            counter.SetChanged();
            Assert.Equal("3", view.Shown);

            // a component without the model no longer hears it
            view.Model = null;
            // With the model unset, this change must not reach the view.
            counter.IncrementInboxGiftItemsCount();
            counter.SetChanged();
            Assert.Equal("3", view.Shown);
        }

        [Fact]
        public void AppModelComesBackFromItsFileAsSaved()
        {
            using (var game = new GameRun())
            {
                var model = new AppModel { PlayerID = "saved", TutorialFinished = true, GameSettings = new GameSettings { SoundOn = true }, PlayerProfile = new PlayerProfile() };
                model.PlayerProfile.Stats.Chips = 4321;
                model.PendingLevelUps = new Queue<int>(new[] { 2, 3 });

                game.SaveModel(model);
                var loaded = game.SavedModel;

                Assert.Equal("saved", loaded.PlayerID);
                Assert.True(loaded.TutorialFinished);
                Assert.True(loaded.GameSettings.SoundOn);
                Assert.Equal(4321, loaded.PlayerProfile.Stats.Chips);
                // The queue keeps its order through the save.
                Assert.Equal(new[] { 2, 3 }, loaded.PendingLevelUps);
                // saving reads the model's fields only: its computed properties (which reach the running app) stay untouched
                Assert.Null(Object.FindObjectOfType<AppController>());
            }
        }

        private static Image[] Icons(GameObject parent, int count)
        {
            var icons = new Image[count];
            for (var i = 0; i < count; i++)
            {
                var icon = new GameObject("Arc" + i).AddComponent<Image>();
                // SetParent with false keeps each arc's local transform as created.
                icon.transform.SetParent(parent.transform, false);
                icons[i] = icon;
            }
            return icons;
        }

        private sealed class TestContainer : MonoBehaviour, IStateMachineContainer
        {
            public readonly StateMachine StateMachine;

            public TestContainer()
            {
                // The state machine is handed the container at construction, so a finished state
                // can be passed back through Next.
                StateMachine = new StateMachine(this);
            }

            public StateCommand Finished { get; private set; }

            public GameObject GameObject
            {
                get { return gameObject; }
            }

            public void Next(StateCommand previousState)
            {
                // Records the state that finished, which the test reads through Finished.
                Finished = previousState;
            }
        }

        private sealed class InboxCounterView : MGComponentWithModel<InboxCounter>
        {
            public string Shown { get; private set; }

            protected override void OnModelChanged(InboxCounter model)
            {
                // The view shows the model's total item count as text, e.g. 2 gift items then one
                // challenge item give "3".
                Shown = model.TotalItemCount.ToString();
            }
        }
    }
}
