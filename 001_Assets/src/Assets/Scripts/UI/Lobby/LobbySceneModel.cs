/*
 * Holds the player profile and game settings that the lobby states read. LobbyInitState builds it
 * from AppModel.
 */
using UnityEngine;
using SyroLio.Core;
using PokerKO.Domain;

namespace PokerKO.UI.Lobby
{
	internal sealed class LobbySceneModel : Observable
	{
		#region Constructor
		public LobbySceneModel( PlayerProfile player, GameSettings gameSettings )
		{
			Player = player;
			GameSettings = gameSettings;
		}
		#endregion

		#region Public fields
		public readonly PlayerProfile Player;

		public readonly GameSettings GameSettings;
		#endregion
	}
}
