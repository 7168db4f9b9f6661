// Stand-in for the game's server: the player's account (login, profile).
using System;
using System.Linq;
using ExitGames.Client.Photon;
using Facebook.Unity;
using PokerKO.Domain;
using PokerKO.Net;
using PokerKO.Net.Messages;
using PokerKO.Net.Messages.Debug;
using PokerKO.Net.Messages.GetPersonProfile;
using PokerKO.Net.Messages.Login;
using PokerKO.Net.Messages.Ping;
using PokerKO.Net.Messages.UpdatePersonProfile;

namespace PokerKO.Server
{
    public sealed partial class PokerServer
    {
        public const int kStartingChips = 10000;
        public const int kStartingJokers = 3;

        private void AddAccountOperations()
        {
            _handlers[OperationCode.Login] = Login;
            _handlers[OperationCode.GetPersonProfile] = GetPersonProfile;
            _handlers[OperationCode.UpdatePersonProfile] = UpdatePersonProfile;
            _handlers[OperationCode.UpdatePerson] = UpdatePerson;
            _handlers[OperationCode.UpdatePersonName] = UpdatePersonName;
            _handlers[OperationCode.Ping] = Ping;
        }

        private NetworkMessage Login(ServerPeer peer, ServerPlayer current, NetworkMessage request)
        {
            var login = Expect<LoginMessage>(request);
            var id = login.IsFacebookPlayer ? login.PlayerFacebookId : login.PlayerId;
            if (string.IsNullOrEmpty(id))
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "no player id");
            }

            var player = FindPlayer(id);
            var isNew = player == null;
            if (isNew)
            {
                player = CreatePlayer(id, login);
                _players.Add(id, player);
            }

            // one connection per player: an older one is dropped
            if (player.Peer != null && player.Peer != peer)
            {
                var old = player.Peer;
                old.UserData = null;
                old.Disconnect();
            }
            if (current != null && current != player && current.Peer == peer)
            {
                current.Peer = null;
            }
            player.Peer = peer;
            peer.UserData = player;

            if (!string.IsNullOrEmpty(login.Email))
            {
                player.Person.Email = login.Email;
            }
            if (!string.IsNullOrEmpty(login.PictureUrl))
            {
                player.Person.PictureUrl = login.PictureUrl;
            }
            if (!string.IsNullOrEmpty(login.DeviceToken))
            {
                player.DeviceToken = login.DeviceToken;
            }

            var response = new LoginResponseMessage(player.Person)
            {
                Message = string.Format("Welcome{0}, {1}", isNew ? "" : " back", player.Person.Name),
                IsNew = isNew,
                Profile = player.Profile,
                DailyBonus = SecondsUntil(player.NextDailyBonus),
                HourlyBonus = SecondsUntil(player.NextHourlyBonus),
                GiftCount = player.Gifts.Count,
                ChallengeCount = player.Challenges.Count,
                ServerVersion = ServerVersion,
                ConfigVersion = ConfigVersion,
                Location = LocationOf(player),
                AccountPermissionLevel = player.PermissionLevel
            };
            // the configs go only to a client that has another version of them
            if (login.ConfigVersion != ConfigVersion)
            {
                response.DailyBonusConfig = _dailyBonusConfig;
                response.HourlyBonusConfig = _hourlyBonusConfig;
                response.ExperienceConfig = _experienceConfig;
                response.StakesConfig = _stakesConfig;
                response.TournamentInfoConfig = _tournamentInfoConfig;
                response.TextsConfig = _textsConfig;
            }
            return response;
        }

        // a Facebook player is named from Facebook and gets the chips the Facebook window promises
        private ServerPlayer CreatePlayer(string id, LoginMessage login)
        {
            var facebookUser = login.IsFacebookPlayer ? FacebookStandIn.FindUser(login.PlayerFacebookId) : null;
            var person = new Person
            {
                Id = id,
                Name = facebookUser != null ? facebookUser.Name : "Player " + (_players.Count + 1),
                Avatar = login.IsFacebookPlayer ? AvatarType.Url : AvatarType.MaleWithHat,
                PictureUrl = login.PictureUrl ?? string.Empty,
                Email = login.Email ?? string.Empty,
                Chips = kStartingChips + (login.IsFacebookPlayer ? AppConfig.GameConfig.ChipsForFacebookQuantity : 0),
                Jokers = kStartingJokers,
                Level = 0,
                Ring = GameType.RomeCasino
            };
            var profile = new PersonProfile
            {
                Id = id,
                Rings = Enum.GetValues(typeof(GameType)).Cast<GameType>()
                    .Where(type => type.IsTournament())
                    .Select(type => new TournamentRing(type))
                    .ToArray()
            };
            return new ServerPlayer(person, profile)
            {
                NextDailyBonus = Now,
                NextHourlyBonus = Now,
                PermissionLevel = NewPlayerPermissionLevel
            };
        }

        private NetworkMessage GetPersonProfile(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var target = FindKnownPlayer(Expect<GetPersonProfileMessage>(request).PersonId);
            return new GetPersonProfileResponseMessage(target.Person) { Profile = target.Profile };
        }

        // the player of that id, else the operation is refused
        private ServerPlayer FindKnownPlayer(string playerId)
        {
            var player = FindPlayer(playerId);
            if (player == null)
            {
                throw new OperationException((short)ErrorCode.PlayerNotFound, "no player " + playerId);
            }
            return player;
        }

        private NetworkMessage UpdatePersonProfile(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<UpdatePersonProfileMessage>(request);
            if (!string.IsNullOrEmpty(message.Name))
            {
                player.Person.Name = message.Name;
            }
            player.Person.Avatar = message.Avatar;
            player.Person.Ring = message.Ring;
            player.Person.RingLevel = message.RingLevel;
            return new ResponseMessage("profile updated");
        }

        // the debug panel's full update of the player
        private NetworkMessage UpdatePerson(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<UpdatePersonMessage>(request);
            RequirePermission(player);
            var old = player.Person;
            player.Person = new Person(message.Person)
            {
                Id = old.Id,
                PictureUrl = message.Person.PictureUrl ?? old.PictureUrl,
                Email = old.Email,
                CurrentConsecutiveWins = message.Person.CurrentConsecutiveWins
            };
            return new ResponseMessage("person updated");
        }

        private NetworkMessage UpdatePersonName(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var message = Expect<UpdatePersonNameMessage>(request);
            if (string.IsNullOrEmpty(message.Name))
            {
                throw new OperationException((short)ErrorCode.AccessDenied, "empty name");
            }
            player.Person.Name = message.Name;
            return new ResponseMessage("name updated");
        }

        private NetworkMessage Ping(ServerPeer peer, ServerPlayer player, NetworkMessage request)
        {
            var response = new PingResponseMessage(Expect<PingMessage>(request));
            response.ServerTicks = Now.Ticks;
            return response;
        }
    }
}
