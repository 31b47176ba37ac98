/*
 * Holds one static instance of each manager and initialises them in a fixed order. The service
 * comes first and data before player, because PlayerProxy.Init loads its state through the service
 * and reads timings from data. ani and plugins are created but not initialised here.
 */
using com.jallevia.events;
using UnityEngine;
using managers;
using managers.protobufvo;
using ProtoBuf;
using param;
using game;

namespace managers
{
	public class Proxies
	{


		public Proxies ()
		{
			
		}

		public static void Init(string key,string tips)
		{
			service.Init (key, tips);
			plat.Init ();
			road.Init ();
			data.Init ();
			player.Init ();
			sound.Init ();
			ads.Init ();
			point.Init ();
		}


		public static PlayerProxy player = new PlayerProxy();
		public static DataProxy data = new DataProxy ();
		public static AniProxy ani = new AniProxy ();
		public static RoadProxy road = new RoadProxy ();
		public static SoundProxy sound = new SoundProxy ();
		public static AdsProxy ads = new AdsProxy ();
		public static ServiceProxy service = new ServiceProxy ();
		public static PlatProxy plat = new PlatProxy ();
		public static PointProxy point = new PointProxy ();
		public static PluginProxy plugins = new PluginProxy();
	}
}
