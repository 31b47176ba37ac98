/*
 * Reads device values from the current Unity Android activity by calling its methods by name
 * through JNI; the using blocks release both Java references after each call.
 */
using UnityEngine;
using System;

[DisallowMultipleComponent]
public class ImeiHelpers : MonoBehaviour {

	private static string GetIMEI() { return string.Empty; }
	private static string GetAdsInfo() { return string.Empty; }

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {


	}

	public string IMEI()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return ( jo.Call<string> ("GetIMEI") );
			}
		}
	}

	public void TestIMEI()
	{
		string res = IMEI ();
		OnMessage (res);
	}

	public string AdsInfo()
	{
		// Unlike IMEI, any exception here, such as one from a missing Java method, is swallowed
		// and an empty string is returned.
		try {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					return ( jo.Call<string> ("GetAdsInfo") );
				}
			}
		} catch (Exception) {
			return string.Empty;
		}
	}

	public void TestAdsInfo()
	{
		string res = AdsInfo ();
		OnMessage (res);
	}

	public void Clear()
	{
	}

	public void OnMessage(string message)
	{
		Debug.Log ("imei:" + message);
	}
}
