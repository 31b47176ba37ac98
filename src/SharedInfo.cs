/*
 * Holds the {status, message} JSON replies parsed with JsonUtility, plus the current Unix time in
 * milliseconds.
 */
using UnityEngine;
using System;

[Serializable]
public class SharedInfo
{
	public int status;
	public string message;
	
	public static SharedInfo CreateFromJSON(string jsonString) {
		return JsonUtility.FromJson<SharedInfo>(jsonString);
	}

	public static long GetTimeStamp() {
		return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
	}
}
