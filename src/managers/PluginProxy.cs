using UnityEngine;
using com.jallevia.events;

namespace managers
{
	public class PluginProxy
	{
		AndroidJavaClass androdPlugin;
		public PluginProxy() 
		{
			// Created only on Android; other platforms leave it null.
			if (Application.platform == RuntimePlatform.Android) {
				androdPlugin = new AndroidJavaClass ("com.lorronex.tools.LinkApp");
			}
		}

		public void ShowGooglePlay(string id)
		{
			androdPlugin?.CallStatic ("showGooglePlay",id);
		}
	}
}
