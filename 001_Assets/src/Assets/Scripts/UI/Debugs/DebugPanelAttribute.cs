/*
 * Diagnostic hook that creates the DebugPanel singleton when diagnostics start, if none exists
 * yet, and reports the client version as its text.
 */
using SyroLio.Core;
using SyroLio.UI.Diagnostics;
using UnityEngine;

namespace PokerKO.UI.Debugs
{
	public sealed class DebugPanelAttribute : DiagnosticAttribute
	{
		private string _version;

		public DebugPanelAttribute()
		{
		}

		#region Diagnostic

		public override void OnStart()
		{
			if(null == MonoSingleton<DebugPanel>.Instance)
			{
				MonoSingleton<DebugPanel>.Initialize();
			}

			_version = AppConfig.ClienVersion;
		}

		public override void OnUpdate()
		{
		}

		public override string ToString()
		{
			// An empty or "0" version adds " (Debug)", e.g. "0" gives "Version:0 (Debug)" while
			// "5" gives "Version:5".
			string devModeString = string.IsNullOrEmpty(_version) || _version.Equals("0") ? " (Debug)" : string.Empty;
			return "Version:" + _version + devModeString;
		}

		#endregion
	}
}
