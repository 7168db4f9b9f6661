/*
 * Waits 0.1 s after start, then begins loading the lobby scene, passing the current Time.time. The
 * load operation goes to the splash loader for its progress animation, and the coroutine ends when
 * the load completes.
 */
using System.Collections;
using SyroLio.UI;
using PokerKO.Triggers;
using PokerKO.UI.Components.SplashLoading;
using PokerKO.UI.Lobby;
using UnityEngine;

namespace PokerKO.UI.LoadingScreen
{
	[UISceneName("LoadingScreen")]
	[WaitForAppReadyTrigger]
	public sealed class LoadingSceneController : UISceneController
	{
		/// <summary>
		/// Set in the inspector; LoadLobbyScene uses it without a null check.
		/// </summary>
		[SerializeField]
		private SplashLoadingController _splashLoading;

		protected override void OnStart()
		{
			base.OnStart();
			StartCoroutine(LoadLobbyScene());
		}

		private IEnumerator LoadLobbyScene()
		{
			yield return new WaitForSeconds(.1f);
			var loadingOperation = UIManager.Load(typeof (LobbySceneController), Time.time);
			_splashLoading.StartSceneLoadingAnimation(loadingOperation);
			yield return loadingOperation;
		}
	}
}
