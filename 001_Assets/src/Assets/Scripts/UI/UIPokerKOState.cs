/*
 * State command that finds its controller with GetComponent<T> on first use and caches it. It
 * looks again whenever the cached value is null.
 */
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace PokerKO.UI
{
	public abstract class UIPokerKOState<T> : StateCommand where T : UISceneController
	{
		private T _controller;

		protected UIPokerKOState()
		{

		}

		public T Controller
		{
			get
			{
				if (null == _controller)
				{
					_controller = GetComponent<T>();
				}
				
				return _controller;
			}
		}
	}
}
