/*
 * Drives GameRun through the lobby's profile and settings menus and checks what reaches the
 * screen, the server and the saved model. Server-side values are edited on the player object that
 * EnterLobby returns, then BackInTheLobby restarts the game so the screen is built from them.
 * Avatar and ring choices are checked through LastProfileUpdate, which takes the latest
 * UpdatePersonProfile request the server received, and through the server's stored person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages.UpdatePersonProfile;
using PokerKO.Server;
using PokerKO.TO;
using PokerKO.UI.Game;
using Xunit;

namespace PokerKO.Tests
{
    // The profile as the server keeps it, the avatar and ring choices, the settings saved with the model, the support mail.
    public class ProfileTests : IDisposable
    {
        private const string kPlayerId = "profiled";

        private readonly GameRun _game = new GameRun();

        public void Dispose()
        {
            _game.Dispose();
        }

        [Fact]
        public void ProfileShowsWhatTheServerKeeps()
        {
            var player = _game.EnterLobby(kPlayerId);
            var person = player.Person;
            person.Wins = 12;
            person.Losses = 7;
            person.HandsWon = 40;
            person.HandsLost = 31;
            person.PerfectWins = 2;
            person.ConsecutiveWins = 3;
            person.TotalChipsWon = 56000;
            person.HighestWin = 9000;
            // Three kings and a pair of fours make a full house, which the profile shows as the
            // RankBaseNameFullHouse sprite.
            person.HighestHand = new HandRankTO(new HandRank(new List<Card>
            {
                new Card(CardSuit.Spades, CardNumber.King), new Card(CardSuit.Hearts, CardNumber.King), new Card(CardSuit.Clubs, CardNumber.King),
                new Card(CardSuit.Spades, CardNumber.Four), new Card(CardSuit.Hearts, CardNumber.Four)
            }));
            person.Level = 2;
            person.Experience = 150;
            player.Profile.FindRing(GameType.GoldenDragonCasino).Victories = 4;
            BackInTheLobby();

            _game.Do("click ProfileSubMenu");

            var screen = _game.Screen;
            Assert.Contains("W:L</color> 12/7", screen);
            Assert.Contains("Hands W:L</color> 40/31", screen);
            Assert.Contains("5:0</color> 2/0", screen);
            Assert.Contains("Wins in a row</color> 3", screen);
            // The chip totals are shortened on screen: 56000 shows as 56K and 9000 as 9K.
            Assert.Contains("Chips won</color> 56K", screen);
            Assert.Contains("Highest win</color> 9K", screen);
            Assert.Contains("BaseText sprite RankBaseNameFullHouse", screen);
            Assert.Contains("Tournament wins</color> 4", screen);
            // Level 2 with 150 experience puts the slider at 150 and shows a requirement of 200
            // XP.
            Assert.Contains("ExperienceSlider value 150", screen);
            Assert.Contains("ExperienceRequirementText \"200 XP\"", screen);
        }

        [Fact]
        public void ChosenAvatarReachesTheServerAndTheLobby()
        {
            _game.EnterLobby(kPlayerId);
            _game.Do("click ProfileSubMenu");
            _game.Do("click AvatarSelectionButton");

            // Cell #6 is expected to hold the Asian avatar; ConfirmButton then sends the choice to
            // the server.
            _game.Do("click AvatarItemCompositeCell#6/CellArr0/Button");
            _game.Do("click ConfirmButton");

            var update = LastProfileUpdate();
            Assert.Equal(AvatarType.Asian, update.Avatar);
            // The choice must reach both the request message and the person the server keeps.
            Assert.Equal(AvatarType.Asian, _game.Server.FindPlayer(kPlayerId).Person.Avatar);
            _game.Do("click CloseButton");
            Assert.Contains("UserPicture sprite AvatarAsian", _game.Screen);
        }

        [Fact]
        public void ChosenRingReachesTheServer()
        {
            var player = _game.EnterLobby(kPlayerId);
            var zen = player.Profile.FindRing(GameType.GoldenDragonCasino);
            zen.Level = 2;
            zen.Victories = 3;
            zen.Participations = 5;
            BackInTheLobby();
            _game.Do("click ProfileSubMenu");
            // Cell #2 is expected to be the GoldenDragonCasino ring edited above, so its 3 wins
            // and 5 plays show.
            _game.Do("click TournamentStatsCompositeCell#2/CellArr0/Button");
            Assert.Contains("Wins</color> 3 times", _game.Screen);
            Assert.Contains("Played</color> 5 times", _game.Screen);

            _game.Do("click TournamentRingInfoCompositeCell#2/CellArr0/Button");
            _game.Do("click ConfirmButton");

            var update = LastProfileUpdate();
            Assert.Equal(GameType.GoldenDragonCasino, update.Ring);
            Assert.Equal(2, update.RingLevel);
            Assert.Equal(GameType.GoldenDragonCasino, player.Person.Ring);
            Assert.Equal(2, player.Person.RingLevel);
            // The sprite name joins the ring's game type and its level 2.
            Assert.Contains("UserRingPicture sprite RingGoldenDragonCasino2", _game.Screen);
        }

        [Fact]
        public void SoundOffSurvivesARestart()
        {
            _game.EnterLobby(kPlayerId);
            // the sound on, as the app has it at its first start
            var model = _game.SavedModel;
            // Sound is forced on first, so the toggle click below turns it off rather than on.
            model.GameSettings.SoundOn = true;
            _game.SaveModel(model);
            BackInTheLobby();
            _game.Do("click SettingsSubMenu");

            _game.Do("click SoundToggle");
            Assert.Contains("SoundToggleText \"OFF\"", _game.Screen);

            // The restart must keep the toggle off and play no audio, which shows the setting was
            // saved with the model.
            var output = BackInTheLobby();
            output += _game.Do("click SettingsSubMenu");
            Assert.Contains("SoundToggle [ ]", _game.Screen);
            Assert.DoesNotContain("Audio: play", output);
        }

        [Fact]
        public void SupportMailGoesToTheSupportAddressAlone()
        {
            _game.EnterLobby(kPlayerId);
            _game.Do("click SettingsSubMenu");

            var output = _game.Do("click SupportButton/Button");

            // The opened mail link must carry the encoded subject and an empty body.
            Assert.Contains("OpenURL: mailto:support%40grandtable.example?subject=Support%20Request&body=", output);
        }

        private UpdatePersonProfileMessage LastProfileUpdate()
        {
            // Last takes the latest matching request, so earlier profile updates in the same test
            // do not hide the one just sent; the cast throws if the message is of another type.
            return (UpdatePersonProfileMessage)_game.Server.Received.Last(r => r.Code == OperationCode.UpdatePersonProfile).Message;
        }

        // The game started again, in the lobby with the Facebook window closed; what it printed.
        private string BackInTheLobby()
        {
            // Escape closes the window the lobby opens on start, leaving the lobby on screen.
            return _game.Start() + _game.Do("key Escape");
        }
    }
}
