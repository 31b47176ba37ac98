/*
 * Bridges game code to a Java class over Unity's JNI wrappers. Awake caches that class in the
 * static activityClass, writes this GameObject's name into its static UnityObjectName field, calls
 * its static Start, then reads the channel id. Each public action then calls a method on the Java
 * object held in the class's static Instance field. The OnFacebook methods accept JSON text shaped
 * as {status, message}, parse it into SharedInfo and log it. Sign-in and sign-out results go to
 * the onSignIn and onSignOut delegates, which callers must assign beforehand.
 */
using UnityEngine;
using System;
using param;

[DisallowMultipleComponent]
public class FacebookHelpers : MonoBehaviour {
	
	private static AndroidJavaClass activityClass;
	private const string className = "com.lorronex.signin2.FacebookHelpers";
	/// <summary>
	/// This is looked up on every access rather than cached, so it reflects whatever the Java class
	/// holds at that moment; init must have run first, or activityClass is still null.
	/// </summary>
	private static AndroidJavaObject instance {
		get { return activityClass.GetStatic<AndroidJavaObject> ("Instance"); }
	}
	/// <summary>
	/// These private stubs and the parameterless sign-in/out handlers are not called anywhere.
	/// </summary>
	private static void FacebookSetUnityObjectName(string objectName) { }
	public Action<SharedInfo> onSignIn;
	private void FacebookSignIn() {
		var info = new SharedInfo ();
		info.status = 0;
		onSignIn (info);
    }
    public Action<SharedInfo> onSignOut;
	private void FacebookSignOut() { 
		var info = new SharedInfo ();
		info.status = 0;
		onSignOut (info);
    }
	private static string FacebookGetOpenId() { return string.Empty; }
	private static string FacebookGetAccessToken() { return string.Empty; }
	private static string FacebookGetNickname() { return string.Empty; }
	private static void FacebookShare(string appUrl, string quote) { }
	private static void FacebookInvite(string appUrl, string imageUrl) { }
	private static void FacebookSetData(string key, string value) { }

	private static string FacebookGetChannelId() { return string.Empty; }
	private static string FacebookGetAccountInfo() { return string.Empty; }
	private static void FacebookExit() { }
	private static void FacebookLogAchievedLevel(string level) { }
	private static void FacebookLogCompletedTutorial() { }
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	void Awake()
	{
		Debug.Log ("FacebookHelpers Awake");
		init ();

		var channelId = GetChannelId ();
		Debug.Log ("channelId: " + channelId);
		OnFacebookMessage ("channelId: " + channelId);
	}
	
	private void init() {
		activityClass = new AndroidJavaClass (className);
		// The name is stored before the static Start call, so anything Start reads from
		// UnityObjectName is already set.
		activityClass.SetStatic<string> ("UnityObjectName", gameObject.name);
		activityClass.CallStatic ("Start");
	}
	
	void OnDestroy()
	{
		if (activityClass != null) {
			// Frees the JNI reference to the Java class; the field is static, so it is shared by
			// every component of this type.
			activityClass.Dispose ();
		}
	}
	
	public void SignIn()
	{
		instance.Call("SignIn");
	}
	
	public void SignOut()
	{
		instance.Call("SignOut");
	}
	
	public string GetChannelId()
	{
		return instance.Call<string>("GetChannelId");
	}
	
	public string GetOpenId()
	{
		return instance.Call<string>("GetOpenId");
	}
	
	public string GetAccessToken()
	{
		return instance.Call<string>("GetAccessToken");
	}
	
	public string GetNickname()
	{
		return instance.Call<string>("GetNickname");
	}
	
	public string GetAccountInfo()
	{
		return instance.Call<string>("GetAccountInfo");
	}
	
	public void ShareTest()
	{
		Share ("https://play.google.com/store/apps/details?id=com.lorronex.oceantradeking", "輕輕鬆鬆造大船！動動手指，體驗船隻進化的歷史！");
	}
	
	public void Share(string appUrl, string quote)
	{
		// A string[] converts to object[], so Call takes it as its params array and the Java
		// method receives two separate string arguments, not one array.
		string[] args=new string[2];
		args[0]=appUrl;
		args[1]=quote;
		instance.Call("Share", args);

	}
	
	public void InviteTest()
	{
		Invite ("https://play.google.com/store/apps/details?id=com.lorronex.oceantradeking", string.Empty);
	}
	
	public void Invite(string appUrl, string imageUrl)
	{
		string[] args=new string[2];
		args[0]=appUrl;
		args[1]=imageUrl;
		instance.Call("Invite", args);
	}


	// {"status":0, "message":"<openId>"}
	public void OnFacebookSignIn(string message)
	{
		OnFacebookMessage(message);
		var info = SharedInfo.CreateFromJSON (message);
        OnFacebookMessage(message);
        onSignIn(info);
	}
	
	// {"status":1, "message":"<openId>"}
	public void OnFacebookSignOut(string message)
	{
		OnFacebookMessage(message);
		SharedInfo info = SharedInfo.CreateFromJSON (message);
		
		onSignOut (info);
	}
	
	public void OnFacebookMessage(string message)
	{
		Debug.Log ("facebook:" + message);
	}
	
	public void Exit()
	{
		instance.Call("Exit");
	}

	public void OnFacebookExit(string message)
	{
		OnFacebookMessage(message);
		SharedInfo info = SharedInfo.CreateFromJSON (message);
		
		// Status 0 counts as a completed exit; any other value, including 1, is treated as
		// cancelled.
		if (info.status == 0) {
			Debug.Log("exit ok");
			OnFacebookMessage("exit ok");
		} else {
			Debug.Log("exit cancel");
			OnFacebookMessage("exit cancel");
		}
	}
	
	public void OnFacebookShare(string message)
	{
		OnFacebookMessage(message);
	}
	
	public void SetData(string key,int roleLevel)
	{
		// Levels of zero or below are raised to 1 before sending, so -3 goes out as "1" while 7
		// goes out as "7".
		if (roleLevel <= 0) {
			roleLevel = 1;
		}
		
		string roleLevelStr=roleLevel.ToString();
		string[] args=new string[2];
		args[0]=key;
		args[1]=roleLevelStr;
		instance.Call ("SetData", args);
	}
	
}
