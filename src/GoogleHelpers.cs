/*
 * Uses the same JNI bridge pattern as the Facebook helper, pointed at a second Java class. Awake
 * registers this GameObject's name, starts the Java side and reads the channel id, and every
 * public call goes through the Java object in the static Instance field. Beyond sign-in, it
 * forwards purchase, consume, event-logging and leaderboard requests. Results reach the OnGoogle
 * methods as JSON {status, message} strings, which are parsed into SharedInfo. Status 0 is the
 * success case throughout, and only sign-in and sign-out results are passed on to the caller's
 * delegates.
 */
using UnityEngine;
using System;

[DisallowMultipleComponent]
public class GoogleHelpers : MonoBehaviour {

	private static AndroidJavaClass activityClass;
	private const string className = "com.lorronex.signin2.GoogleHelpers";
	/// <summary>
	/// Fetched from the Java class on each access, so init must run first; before that,
	/// activityClass is null.
	/// </summary>
	private static AndroidJavaObject instance {
		get { return activityClass.GetStatic<AndroidJavaObject> ("Instance"); }
	}
	private static void GoogleSetUnityObjectName(string objectName) { }

	public Action<SharedInfo> onSignIn;
	private void GoogleSignIn() {
		var info = new SharedInfo ();
		info.status = 0;
		onSignIn (info);
	}

	public Action<SharedInfo> onSignOut;
	private void GoogleSignOut() {
		var info = new SharedInfo ();
		info.status = 0;
		onSignOut (info);
	}

	private static string GoogleGetChannelId() { return string.Empty; }
	private static string GoogleGetOpenId() { return string.Empty; }
	private static string GoogleGetAccessToken() { return string.Empty; }
	private static string GoogleGetNickname() { return string.Empty; }
	private static string GoogleGetAccountInfo() { return string.Empty; }
    private static void GooglePayTest() { }
    private static void GooglePay(string msg) { }
    private static void GoogleConsumeTest() { }
    private static void GoogleConsume(string msg) { }
    private static string GoogleGetOrderNo() { return string.Empty; }
    private static string GoogleGetPurchaseData() { return string.Empty; }
    private static string GoogleGetSignature() { return string.Empty; }
    private static string GoogleGetCachedPurchaseData() { return string.Empty; }
    private static void GoogleExit() { }
	private static void GoogleSetData(string key, int roleLevel) { }
	private static void GoogleShowLeaderboard(string key) { }
	private static void GoogleSubmitScore(string key, string value) { }
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {


	}

	void Awake()
	{
		Debug.Log ("GoogleHelpers Awake");
		init ();

		var channelId = GetChannelId ();
		Debug.Log ("channelId: " + channelId);
		OnGoogleMessage ("channelId: " + channelId);
	}

	private void init() {
		activityClass = new AndroidJavaClass (className);
		// The name is stored before Start runs, so Start can already read UnityObjectName.
		activityClass.SetStatic<string> ("UnityObjectName", gameObject.name);
		activityClass.CallStatic ("Start");
	}

	void OnDestroy()
	{
		if (activityClass != null) {
			// Releases the JNI class reference, which every GoogleHelpers shares because the field
			// is static.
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
	
	public void PayTest()
	{
		instance.Call("PayTest");
	}
	
	public void Pay(string msg)
	{
		instance.Call("Pay", msg);
	}
	
	public void ConsumeTest()
	{
		instance.Call("ConsumeTest");
	}
	
	public void Consume(string msg)
	{
		instance.Call("Consume", msg);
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
	
	public string GetOrderNo()
	{
		return instance.Call<string>("GetOrderNo");
	}
	
	public string GetPurchaseData()
	{
		return instance.Call<string>("GetPurchaseData");
	}
	
	public string GetSignature()
	{
		return instance.Call<string>("GetSignature");
	}
	
	public string GetCachedPurchaseData()
	{
		return instance.Call<string>("GetCachedPurchaseData");
	}

	// {"status":0, "message":"<openId>"}
	public void OnGoogleSignIn(string message)
	{
		OnGoogleMessage(message);
		var info = SharedInfo.CreateFromJSON (message);
        OnGoogleMessage(message);
        onSignIn(info);
	}

	// {"status":1, "message":"<openId>"}
	public void OnGoogleSignOut(string message)
	{
		OnGoogleMessage(message);
		SharedInfo info = SharedInfo.CreateFromJSON (message);

		onSignOut (info);
	}
    
    /// <summary>
    /// On success the reply body is not logged; instead the purchase record is read back from Java
    /// with GetCachedPurchaseData and logged. Any other status logs the raw JSON.
    /// </summary>
    public void OnGooglePay(string message) {
		SharedInfo info = SharedInfo.CreateFromJSON (message);

		if (info.status == 0) {
            Debug.Log("Google Pay Success");
            var cachedPurchaseData = GetCachedPurchaseData();
            OnGoogleMessage("cachedPurchaseData: " + cachedPurchaseData);
		} else {
            OnGoogleMessage(message);
        }
    }
    
    public void OnGoogleConsume(string message) {
		SharedInfo info = SharedInfo.CreateFromJSON (message);
		
		// For a successful consume, the payload travels in the reply's message field, so
		// {"status":0,"message":"abc"} logs "payload: abc".
		if (info.status == 0) {
            Debug.Log("Google Consume Success");
            OnGoogleMessage("payload: " + info.message);
		} else {
            OnGoogleMessage(message);
        }
    }
    
	public void OnGoogleMessage(string message)
	{
		Debug.Log ("google:" + message);
	}

	public void Exit()
	{
		instance.Call("Exit");
	}

	public void OnGoogleExit(string message)
	{
		OnGoogleMessage(message);
		SharedInfo info = SharedInfo.CreateFromJSON (message);

		if (info.status == 0) {
			Debug.Log("exit ok");
			OnGoogleMessage("exit ok");
		} else {
			Debug.Log("exit cancel");
			OnGoogleMessage("exit cancel");
		}
	}

	public void CachedPurchaseDataTest()
	{
		var cachedPurchaseData = GetCachedPurchaseData();
		OnGoogleMessage("cachedPurchaseData: " + cachedPurchaseData);
	}

	public void SetData(string key,int roleLevel)
	{
		// Non-positive levels are clamped to 1, so 0 is sent as "1". The key and the level string
		// then reach Java as two separate arguments, because the string[] is taken as Call's
		// params array.
		if (roleLevel <= 0) {
			roleLevel = 1;
		}
		
		string roleLevelStr=roleLevel.ToString();
		string[] args=new string[2];
		args[0]=key;
		args[1]=roleLevelStr;
		instance.Call ("SetData", args);
	}

	/// <summary>
	/// This test hook sends level 1 under the same key that LogAchievedLevel uses.
	/// </summary>
	public void LevelUpTest()
	{
        int levelup=1;
        SetData("levelup", levelup);
	}

	public void TutorialCompletesTest()
	{
        int tutorialcompletes=1;
        SetData("tutorialcompletes", tutorialcompletes);
	}
    
    /// <summary>
    /// Both logging helpers reuse SetData with fixed keys, so a level of 0 here is still reported
    /// as 1.
    /// </summary>
    public void LogCompletedTutorial(int lv)
    {
        OnGoogleMessage("LogCompletedTutorial");
        SetData("tutorialcompletes", lv);
    }
    
    public void LogAchievedLevel(int lv)
    {
        SetData("levelup", lv);
    }

	public void ShowLeaderboard(string key)
	{
		instance.Call("ShowLeaderboard", key);
	}

	public void SubmitScore(string key, string value)
	{
		// The key and the value become two string arguments on the Java side, matching the SetData
		// layout.
		string[] args=new string[2];
		args[0]=key;
		args[1]=value;
		instance.Call ("SubmitScore", args);
	}

	public void ShowAllLeaderboards()
	{
		ShowLeaderboard("");
	}

	public void ShowHighScores()
	{
		// Shows the leaderboard under the "highscores" key, the same key that SubmitScoreTest
		// writes to.
		ShowLeaderboard("highscores");
	}

	public void SubmitScoreTest()
	{
		string value = "123";
		SubmitScore("highscores", value);
	}
}
