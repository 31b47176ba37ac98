/*
 * Five fixed waypoints, all with z 90, kept in a static array shared by every caller.
 */
using DG.Tweening;
using UnityEngine;

public  class tweenerData
{
	public static Vector3[] v1 = {
		new Vector3(-2.349409f, 2.901299f, 90f),
		new Vector3(-1.991046f, 3.503445f, 90f),
		new Vector3(-1.373134f, 4.038064f, 90f),
		new Vector3(-0.6396561f, 4.277853f, 90f),
		new Vector3(-0.0540508f, 4.28162f, 90f)
	};
}
