/*
 * Opens a store page on Android through a static Java call; elsewhere androidPlugin stays null and
 * the call is skipped.
 */
using UnityEngine;
using com.jallevia.events;

namespace managers
{
	public class PluginProxy
	{
		AndroidJavaClass androidPlugin;
		public PluginProxy() 
		{
			if (Application.platform == RuntimePlatform.Android) {
				androidPlugin = new AndroidJavaClass ("com.lorronex.tools.LinkApp");
			}
		}

		public void ShowGooglePlay(string id)
		{
			androidPlugin?.CallStatic ("showGooglePlay",id);
		}
	}
}
