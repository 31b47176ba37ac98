/*
 * Loads ship route waypoints from a zlib-compressed protobuf resource and splits them into routes
 * at the indices in points. Each route's list holds its own points plus the start of the next
 * route, and the last route ends with the first route's start, closing the loop.
 */
using UnityEngine;
using System.Collections.Generic;
using managers;
using System.IO;
using managers.protobufvo;
using ProtoBuf;
using System;
using param;
using System.Linq;
using framework.utils;
using ComponentAce.Compression.Libs.zlib;

namespace managers
{
	public class RoadProxy
	{

        public List<Vector3>[] wpsDict;
        public Vector3[] startPointDict;

		/// <summary>
		/// Indices into tweenPath where a new route begins; six entries give six routes, and index
		/// 0 must be listed so the first list exists before any point is added.
		/// </summary>
		public int[] points = new int[]{
			0,
			5,
			8,
			13,
			17,
			19
		};

		public RoadProxy () { }

		public void Init()
		{
			int n = points.Length;

			//路径字典
			wpsDict = new List<Vector3>[n];
			//起始位置
            startPointDict = new Vector3[n];

			var asset = Resources.Load<TextAsset> ("tweenPath");
			byte[] bytes = asset.bytes;
			byte[] deBytes = Zlib.deCompressBytes (bytes);
			ShipPathData shipData;
			using (MemoryStream stream = new MemoryStream(deBytes)) {
				shipData = Serializer.Deserialize<ShipPathData>(stream);
			}

			List<Vector3> wps = null;
			int index = 0;
			for (int i = 0; i < shipData.tweenPath.Length; i++) {
				ShipPathDataPos pathPos = shipData.tweenPath [i];
				Vector3 pos = new Vector3 (pathPos.x, pathPos.y);

				// A route start is also appended to the previous route, so consecutive routes join
				// end to start.
				if (points.Contains (i)) {
					if (wps != null) {
						wps.Add (pos);
					}
					wps = new List<Vector3> ();
					wpsDict [index] = wps;
					startPointDict [index] = pos;
					index++;
				} else {
					wps.Add (pos);
				}
			}
			// Closes the last route back to the start of route 0.
			wps.Add (this.startPointDict[0]);
		}

		public Vector3 GetRandomRoadPos()
		{
			int index = XMath.GetRandom (0, points.Length);
			List<Vector3> wps = wpsDict [index];
			return wps[XMath.GetRandom(0,wps.Count)];
		}
	}
}
