/*
 * Defines the platform builds, each with a package id, a display name, and login and pay plugin
 * lists, plus helpers to find a build by plugin name or to cycle through a list.
 */
namespace plat {
	public class Plat {
		public static PlatVo google = new PlatVo("google", "com.wifi.shipmerger", "Ship Merger", new string[]{PlatPlugins.facebook}, new string[0]);
		public static PlatVo wifi = new PlatVo("wifi", "com.lorronex.shipmerger.wifi", "造船大师", new string[]{PlatPlugins.WIFIKEY}, new string[]{PlatPlugins.WIFIKEY});

		public static PlatVo[] andList = new PlatVo[]{google, wifi};
		public static PlatVo[] iosList = new PlatVo[]{google};

		/// <summary>
		/// Android entries are searched before iOS ones; google is in both lists, so the first loop
		/// finds it.
		/// </summary>
		public static PlatVo GetPlatByName(string name) {
			foreach (PlatVo vo in andList) {
				if (vo.pluginName == name) {
					return vo;
				}
			}
			foreach (PlatVo vo in iosList) {
				if (vo.pluginName == name) {
					return vo;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the entry after curr and wraps at the end, so ["a","b","c"] with "c" gives "a",
		/// and an unknown curr gives "b". The array must not be empty.
		/// </summary>
		public static string Next(string[] platArr, string curr) {
			int index = 0;
			for (int i = 0; i < platArr.Length; i++) {
				if (platArr[i] == curr) {
					index = i;
					break;
				}
			}
			index++;
			if (index >= platArr.Length) {
				index = 0;
			}
			return platArr[index];
		}
	}

	public class PlatVo {
		public string appid;
		public string appName;
		public string pluginName;
		public string[] payPlugins;
		public string[] loginPlugins;

		/// <summary>
		/// Login plugins come before pay plugins in the arguments, the reverse of the field order.
		/// </summary>
		public PlatVo(string pluginName, string appid, string appName, string[] loginPlugins, string[] payPlugins) {
			this.pluginName = pluginName;
			this.appid = appid;
			this.appName = appName;
			this.payPlugins = payPlugins;
			this.loginPlugins = loginPlugins;
		}
	}

	public class PlatPlugins {
		public const string WIFIKEY = "wifikey.";
		public const string facebook = "facebook.";
		public const string signFacebook = "Facebook";
		public const string signGoogle = "Google";
	}
}
