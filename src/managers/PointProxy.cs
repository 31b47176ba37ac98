/*
 * Sends analytics records as form posts: Init records a login, and PlayerProxy records newly
 * unlocked ships through Record.
 */
using UnityEngine;
using utils.loader;
using framework;
using utils;
using System;
using com.jallevia.events;

namespace managers
{
	public class PointProxy
	{
		private const string url="http://analytics.example/index.php/Admin/Analysis/index";
		public PointProxy ()
		{
		}

		public void Init()
		{
			Record (true);
		}

		/// <summary>
		/// Each call builds one form with time, device identifiers and the given flags and hands it
		/// to a Loader; Loaded only logs the reply.
		/// </summary>
		public void Record(bool loginGame,int adid = 0,int newbieStep = 0,int unlockShip = 0)
		{
			WWWForm form = new WWWForm ();
			string s = Core.timer.Now ().ToString ("s");
			Debug.Log (s);
			double nowDouble = UnityUtils.ConvertDateTimeInt (Core.timer.Now ());
			// The helper's value is divided by 1000 and rounded to the nearest integer before
			// being sent as happenTime.
			int nowInt = (int)Math.Round (nowDouble / 1000);
			form.AddField ("happenTime",nowInt.ToString());
			form.AddField ("deviceUniqueIdentifier",SystemInfo.deviceUniqueIdentifier);
			form.AddField ("loginGame",loginGame?1:0);
			form.AddField ("ad",adid);
			form.AddField ("completeClicks",newbieStep);
			form.AddField ("unlockShip",unlockShip);
			form.AddField ("imei",Core.imei.IMEI());
			form.AddField ("adsinfo",Core.imei.AdsInfo());
			Loader loader = new Loader (url, form);
			loader.AddEventListener (com.jallevia.events.Event.COMPLETE, Loaded);

			string s1 = String.Format ("打点-->loginGame:{0} , adid:{1} , newbie:{2} , unlock:{3} , imei:{4} , adsinfo:{5}",loginGame, adid, newbieStep, unlockShip,Core.imei.IMEI(),Core.imei.AdsInfo());

			Debug.Log (s1);
		}

		private void Loaded(com.jallevia.events.Event obj)
		{
			Debug.Log (obj);
		}

	}
}
