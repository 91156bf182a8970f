/*
 * Drives the login flow from app start into the hall. It sets up a persistent singleton, checks
 * the version, sends one of several login requests, then fetches server parameters while an
 * additive hall scene loads behind a progress bar. The login, version and share requests built
 * here name this object as the result receiver and carry a tag constant, so requestSuccessed
 * dispatches on the tag, checks for a lock error, parses login info and calls getServerXML. The
 * static loadingStep marks the stage: 0.01 while logging in, 0.02 after login and 0.05 once
 * parameters are handled. Update reads it to cap the progress bar and release scene activation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GardeVio;

public class LoginSceneManager : MonoBehaviour, BGIRequestResult {
	/// <summary>
	/// Current instance. Awake replaces any earlier one, and static callbacks such as ServerXMLBack
	/// reach the instance state through it.
	/// </summary>
	public static LoginSceneManager onlyone;

	/// <summary>
	/// True between the loading screen being shown and hidden. Update only advances progress while
	/// it is set, and ServerXMLBack uses it to choose between failing the login and retrying
	/// quietly.
	/// </summary>
	private bool isInLoading = false;

	/// <summary>
	/// Tags passed with each request so the shared BGIRequestResult callbacks can tell responses
	/// apart. The values just need to be distinct.
	/// </summary>
	private const int guestHttpLoginRequestTag = 1;
	private const int facebookHttpLoginRequestTag = 2;
	private const int xmlHttpRequestTag = 3;
	private const int sinaWeiBoHttpLoginRequestTag = 4;
	private const int tencentWeiBoHttpLoginRequestTag = 5;
	private const int checkVerTag = 6;
	private const int sharePlatformTag = 7;
	private const int baiduHttpLoginRequestTag = 8;
		
	/// <summary>
	/// Handles of the pending login and parameter requests, kept so cancelLogin can abort both.
	/// </summary>
	private static int loadloginid = 0;
	private static int loadxmlid = 0;
	
	public string oldLang = string.Empty;
		
	public bool showBonus = false;
    public AsyncOperation hallasync;

    public bool SocketRecord;
	
	/// <summary>
	/// The version-check tag also reaches the setSignIn call at the end. A login response rejected
	/// by vaildError returns early and records no sign-in.
	/// </summary>
	void BGIRequestResult.requestSuccessed (string responeStr, int requestTag) {
		Debuger.oLLog ("________responestr:"+responeStr+"_____requesttag:"+requestTag);
		if (requestTag == guestHttpLoginRequestTag) {
			if(!vaildError(responeStr)){
				return;
			}

			Debuger.oLLog("#######Guest Http Login Respone:" + responeStr);
			Debuger.log ("Guest Http Login Successed!");
			
			#pragma warning disable 618
			Hashtable userInfoHash = JsonExt.hashtableFromJson (responeStr);
			#pragma warning restore 618
			UserData.analyzeLoginInfo (responeStr);
			UserData.loginType = UserData.LoginType.GUEST;
			getServerXML ();

		} else if (requestTag == facebookHttpLoginRequestTag) {

			if (!vaildError (responeStr)) {
				return;
			}

			Debuger.oLLog ("Facebook Http Login Respone:" + responeStr);

			Debuger.log ("Facebook Http Login Successed!");
			UserData.analyzeLoginInfo (responeStr);
			UserData.loginType = UserData.LoginType.FACEBOOK;
			getServerXML ();
		} else if (requestTag == checkVerTag) {
			Debuger.oLLog("check version successed");
			handleCheckVer(responeStr);
			Debuger.oLLog ("_________@:"+responeStr);

		} else if (requestTag == tencentWeiBoHttpLoginRequestTag) {
			Debuger.oLLog("____________tencentWeiBoHttpLoginRequest:" + responeStr);
			if(!vaildError(responeStr)){
				return;
			}

			Debuger.oLLog("Tencent Http Login Respone:" + responeStr);
			UserData.analyzeLoginInfo (responeStr);
			UserData.loginType = UserData.LoginType.QQ;
			getServerXML ();
		}else if(requestTag == baiduHttpLoginRequestTag){
			if(!vaildError(responeStr)){
				return;
			}

			Debuger.oLLog("Baidu Http Login Respone:" + responeStr);
			UserData.analyzeLoginInfo (responeStr);
			UserData.loginType = UserData.LoginType.BAIDU;
			getServerXML ();
		}else if (requestTag == sinaWeiBoHttpLoginRequestTag) {

			if(!vaildError(responeStr)){
				return;
			}

			Debuger.oLLog("Sina Http Login Respone:" + responeStr);
			
			UserData.analyzeLoginInfo (responeStr);
			UserData.loginType = UserData.LoginType.SINA;
			getServerXML ();
		} else if (requestTag == sharePlatformTag) {
			#pragma warning disable 618
			Hashtable hash = JsonExt.hashtableFromJson(responeStr);
			#pragma warning restore 618
			// Expects a "bonus" field that parses as a long. A nonzero bonus is added to the local
			// gold before the parameter refresh.
			long bonus = long.Parse(hash ["bonus"].ToString());
			if(bonus!=0){
				UserData.gold += bonus;
				getServerXML();
				FPAlert.show(gameObject, null, FPAlert.AlertStyle.Message,  string.Format(Localization.instance.Get("shareGetchip"),bonus.ToString()));
			}else{

				FPAlert.show(gameObject, null, FPAlert.AlertStyle.Message, Localization.instance.Get("sharechipfail"));
			}

		}

		if (requestTag != sharePlatformTag) {
			CyradorStat.setSignIn ();
		}
	}
	
	/// <summary>
	/// Failures are only logged; the loading screen is not hidden here, so it stays up until the
	/// user cancels it.
	/// </summary>
	void BGIRequestResult.requestFail (int requestTag) {
		Debuger.oLLog ("Request Fail" + requestTag);

		if (requestTag == guestHttpLoginRequestTag) {
			Debuger.log ("Guest Http Login Fail!");
		} else if (requestTag == facebookHttpLoginRequestTag) {
			Debuger.log ("FaceBook Login Fail!");
		} else if (requestTag == xmlHttpRequestTag) {
			Debuger.log ("Get Server XML Fail!");
		}
	}

	void BGIRequestResult.requestSuccessedTexture (Texture texure, int requestTag) {}

	/// <summary>
	/// If an older instance exists, its GameObject is destroyed at once and this one takes over.
	/// Only the first instance runs Base.init and clears the saved login info.
	/// </summary>
	void Awake() {
		FacebookPlugin.init ();
		loadingStep = 0.01f;
		if(onlyone != null)
		{
			DestroyImmediate(onlyone.gameObject);
		}
		else
		{
			Base.init ();
			UserData.clearLoginInfo ();
		}

		onlyone = this;
		Debuger.oLLog ("onlyone---->" + onlyone.name);
		Screen.sleepTimeout = 600;
		Application.targetFrameRate = 45;
		DontDestroyOnLoad (gameObject);
		SVHUDManager.dismiss ();
		Global.checkLocalNet ();
	}
		
	/// <summary>
	/// Angle in degrees of point around the pivot (52, 21). atan2(a, b) works on absolute
	/// distances, so it lies in 0..90. It then gets +90 when the point is left of (52, 21), else
	/// +180. Example: (42, 21) gives a=10, b=0, so 90 + 90 = 180.
	/// </summary>
	public float toGetRotation(Vector3 point) {
		
		Vector3 pivot = new Vector3(52, 21, 0);
		
		//根据勾股定理，直角三角形的两个直角边和一个斜边
		float a = Mathf.Abs(pivot.x - point.x);
		float b = Mathf.Abs(pivot.y - point.y);
		float c = Mathf.Sqrt(Mathf.Pow(a, 2) + Mathf.Pow(b, 2));
		
		float asinValue = Mathf.Atan2(a, c);
		float bsinValue = Mathf.Atan2(b, c);
		float csinValue = Mathf.Atan2(a, b);
		
		float dsinValue = Mathf.Atan2(c, a);
		
		csinValue = 180 * csinValue / Mathf.PI;
		asinValue = 180 * asinValue / Mathf.PI;
		bsinValue = 180 * bsinValue / Mathf.PI;
		dsinValue = 180 * dsinValue / Mathf.PI;

			if(pivot.x > point.x)
				csinValue += 90;
			else
				csinValue += 180;

		return csinValue;
	}

	
	void testBack (object e) {
		Debuger.oLLog (e.ToString ());
	}

	private void Start () {
		oldLang = LocaleManager.GameSettingLang;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The delays of 1 and 2 put the pay-info load ahead of the version check.
		FrameDelayCall.Add(new FrameDelayCall.DelayCall(WebLoginManager.instance.loadAppPayInfoList), 1, this);

        FrameDelayCall.Add(new FrameDelayCall.DelayCall(goCheckVer), 2, this);

    }

	public bool loadingVisible {
		get {
			return isInLoading;
		}
		// Setting true shows the cancellable loading screen and starts preloading the hall.
		// Setting false hides it, fades out the login UI and schedules goQuickJoin 0.5 later.
		set {
			if(value){
				LoadingControl.show(new Callback(cancelLogin));
				if(hallasync == null){
					// StartCoroutine runs LoadHallAdd up to its first yield at once, so hallasync
					// is already assigned when the next line holds activation back.
					StartCoroutine(LoadHallAdd());
					hallasync.allowSceneActivation = false;
				}

			}else{
				// Cleared so the next login starts a fresh hall load instead of reusing this
				// operation.
				hallasync = null;
				LoadingControl.hide ();
				LoginStartAnimate.onlyone.LoginFadeOut();

				FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(goQuickJoin), 0.5f, this);

			}
			isInLoading = value;
		}
	}

	void goQuickJoin(){

		// An offline flag of "1" triggers a single quick join. The flag is reset first so a later
		// call does nothing.
		if(TaskSocketHandler.onlyone.offline == "1"){
			TaskSocketHandler.onlyone.offline = "0";
			HallButtons.QuickJoin(null);
		}
	}

	public IEnumerator LoadHallAdd(){
		hallasync = Application.LoadLevelAdditiveAsync("HallAdd");
		yield return hallasync;
	}

	public void cancelLogin () {
		isInLoading = false;
		LoadingControl.hide ();
		BGHttpRequest.cancelRequest(loadloginid);
		BGHttpRequest.cancelRequest (loadxmlid);
		Debuger.oLLogWarning ("Cancel Login Manaully");
		if(HallSceneManager.onlyone != null)
		{
			// A hall that is still loading is told to quit as soon as it finishes, so a cancelled
			// login does not land in it.
			HallSceneManager.shouldQuitWhenLoaded = true;
		}
		if (!LoginStartAnimate.onlyone.showLogin) {
			LoginStartAnimate.onlyone.LoginFadeIn ();
		}
	}

	/// <summary>
	/// Stage marker as well as increment. It is only assigned the literals 0.01f, 0.02f and 0.05f,
	/// so the exact comparisons in Update match.
	/// </summary>
	private static float loadingStep = 0.01f;

	public float loadingProgress {
		get {
			return LoadingControl.getProgress();
		}
		set {
			LoadingControl.setProgress (value);
		}

	}

	/// <summary>
	/// Set while the quit prompt is open, so repeated Escape presses do not stack alerts.
	/// cancelQuitGame clears it.
	/// </summary>
	private bool askQuit = false;
	
	void askQuitGame() {
		Application.Quit();
	}
	
	void cancelQuitGame() {
		askQuit = false;
	}

    private void Update() {

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(Global.isInHall())
			{			
				if (ActivityManager.IsShowingWorldCupPanel())
				{
					return;
				}
				// The hall quit prompt appears only when goBackCurrent returns 0 and no bonus is
				// showing.
				if (FPanelHelper.goBackCurrent(false) == 0 && !showBonus)
				{
					QuitControl.QuitHall(true);
				}
				
			}
			else if(Global.isInGame())
			{
				if(FPanelHelper.goBackCurrent(false) == 0 && MenuManager.Instance != null)
				{
					MenuManager.Instance.LeaveFunction();
				}
			}
			else if(LoginNoticeControl.Instance !=  null)
			{
				if(!askQuit)
				{
					askQuit = true;					
					FPAlert.show(gameObject, "askQuitGame", "cancelQuitGame", FPAlert.AlertStyle.Message,Localization.Localize("quickapp"),false,false);
				}
			}
		}

        // Three phases. First, the hall load runs (progress below 0.9) and the bar shows half of
        // its progress. Next, the load waits for activation, so progress creeps by half a step per
        // frame and is capped by stage. Last, activation is allowed and the bar climbs to 1.
        if (isInLoading) {
            if (hallasync != null && hallasync.allowSceneActivation) {
                // loadingStep is 0.05 here, so the bar gains 0.01 per frame. Loading is hidden
                // only once it reaches 1 and the hall manager exists.
                loadingProgress += loadingStep / 5;
                if (loadingProgress >= 1) {
                    loadingProgress = 1;
                    if (HallSceneManager.onlyone != null) {
                        loadingStep = 0.01f;
                        loadingVisible = false;
                    }
                }
            }
            else if (hallasync != null && hallasync.progress < 0.9f) {
                // Unity stops reporting progress at 0.9 while activation is held, so this branch
                // covers the real load. For example, a load at 0.5 shows 0.25.
                loadingProgress = hallasync.progress / 2;
            }
            else {
                // At step 0.01 the bar gains 0.005 per frame and stops at 0.65 after 130 frames.
                // At step 0.02 it gains 0.01 and stops at 0.9.
                loadingProgress += loadingStep / 2;
                if (loadingStep < 0.02f) {

                    if (loadingProgress > 0.65f) {
                        loadingProgress = 0.65f;
                    }
                }
                else if (loadingStep == 0.02f) {
                    if (loadingProgress > 0.9f) {
                        loadingProgress = 0.9f;
                    }
                }
                else if (loadingStep == 0.05f) {
                    // Reached once parameters are handled. The hall scene may now activate, and
                    // from then on the first branch drives the bar.
                    if (hallasync != null) {
                        hallasync.allowSceneActivation = true;
                    }

                    LoadingControl.cancelVisible(false);
                    LoginStartAnimate.onlyone.toControlLogo (false);
                }
            }
		}
	}

	public bool vaildError(string responeStr){
		bool isvalid = true;
		#pragma warning disable 618
		Hashtable hash = JsonExt.hashtableFromJson(responeStr);
		// A response counts as an error only when it carries both "error" and "action". The raw
		// text then goes to the lock-account tip.
		if(hash.ContainsKey("error") && hash.ContainsKey("action")){
			isvalid = false;
			LockAccountManager.toShowLockTip(responeStr,true);

		}
		#pragma warning restore 618

		return isvalid;
	}

	public void checkAutoLogin(){
		Debuger.oLLog("____________autoLogin:" + UserData.autoLogin + "__________*loginType:" + UserData.loginType);
		// Auto login happens only when the saved flag is 1. Sina has no auto login path. A
		// GardeVio account reuses the guest request, which carries its access token.
		if (UserData.autoLogin == 1) {

			if (UserData.loginType == UserData.LoginType.FACEBOOK) {
				FacebookPlugin.login ();
			} else if (UserData.loginType == UserData.LoginType.GUEST) {
				guestHttpLogin ();
			}else if(UserData.loginType == UserData.LoginType.SINA){
			}else if(UserData.loginType == UserData.LoginType.QQ) {
				QQPlugin.login();
			}else if(UserData.loginType == UserData.LoginType.BAIDU){
				BaiduPlugin.login();
			}else if(UserData.loginType == UserData.LoginType.GardeVio && !string.IsNullOrEmpty(CyradorRegLoginManager.cyradorAccess_token)){
				guestHttpLogin();
			}
		}
	}

	public void goCheckVer() {
		Hashtable hash = DataUtil.Hash (
			"openduid",ExternalInterface.CyradorUDID,
			"duid",BGTools.GetDeviceID(),
			"dmodel",BGTools.GetDeviceModel(),
			"dname",BGTools.GetDeviceName(),
			"os",SystemInfo.operatingSystem,
			"lang",LocaleManager.GameSettingLang);
		// Device details are JSON-encoded and URL-escaped into a single data parameter. The reply
		// comes back under checkVerTag with a 20 second timeout.
		string url = Configs.CyradorPokerUrl + "/api/version/info?devicetype=" + Configs.devicetype + "&nowver=" + Configs.version +
				"&bundleid=" + Configs.bundleid + "&platform=" + PlatformExtension.NormalizePlatform(Configs.curPlatformType) + "&data=" + WWW.EscapeURL(Json.jsonEncode(hash));
		Debuger.oLLog (url);
		BGHttpRequest.newRequest (this, BGHttpRequest.RequestType.TEXT, url, checkVerTag, 20f, false);
	}

	private void handleCheckVer(string data) {
		if(LoginStartAnimate.onlyone!=null)
		{
			// The raw version reply is handed to the login animation, and it is dropped when no
			// animation instance exists.
			LoginStartAnimate.onlyone.checkVerRes = data;
			LoginStartAnimate.onlyone.showCheckVer(false);
		}
		
	}
	
	private void StartToLogin (string url, int tag) {
		Debuger.oLLog ("_________StartToLogin____");
		// Shows loading first, which starts the hall preload in parallel with the login request.
		// The request handle is kept for cancelLogin.
		loadingVisible = true;
		loadloginid = BGHttpRequest.newRequest (this, BGHttpRequest.RequestType.TEXT, url, tag, 20f, false);
	}

	public static bool isGuest;

	public void guestHttpLogin () {
		// _GetServerXML sends this inverted: a guest sends isGuest=0 and any other login sends 1.
		isGuest = true;
		string url = Configs.HttpServerUrl;

		Debuger.oLLog ("______URL_____:" + url);
		url = url + "/facebook/mobile.php?" + StringTools.EncryptLoginVars (DataUtil.Hash (
			"device", BGTools.GetDeviceModel (),
			"pid", BGTools.GetDeviceID (),
			"duid", BGTools.GetDeviceID (),
			"openduid",ExternalInterface.CyradorUDID,
			"bundleid", Configs.bundleid,
			"ver", Configs.version,
			"access_token", CyradorRegLoginManager.cyradorAccess_token,
			"devicetoken", BGTools.GetToken (),
			"gss", Configs.GAME_ID.ToString (),
			"type", Configs.platformType,
			"name", WWW.EscapeURL(BGTools.GetDeviceName ()),
			"f", BGTools.GetDeviceLoginModel (),
			"platform", "mobile",
			"lang", LocaleManager.GameSettingLang));

		Debuger.oLLog ("Guest Http Login URL:" + url);
		StartToLogin (url, guestHttpLoginRequestTag);

	}

	public void facebookHttpLogin (string access_token) {
		isGuest = false;
		string url =  Configs.HttpServerUrl +
			"/facebook/mobile.php?" + StringTools.EncryptLoginVars (DataUtil.Hash (
				"device", BGTools.GetDeviceModel (),
				"pid", BGTools.GetDeviceID (),
				"duid", BGTools.GetDeviceID (),
				"openduid",ExternalInterface.CyradorUDID,
				"bundleid", Configs.bundleid,
				"ver", Configs.version,
				"access_token", access_token,
				"devicetoken",BGTools.GetToken (),
				"gss", Configs.GAME_ID,
				"type", Configs.platformType,
				"name", WWW.EscapeURL(BGTools.GetDeviceName ()),
				"f", BGTools.GetDeviceLoginModel (),
				"platform", "facebook",
				"lang",LocaleManager.GameSettingLang));

		Debuger.log ("Facebook Http Login URL:" + url);
		StartToLogin (url, facebookHttpLoginRequestTag);
	}


	public void qqHttpLogin(string access_token,string openid) {
        isGuest = false;
        string url = Configs.HttpServerTencentUrl +
			StringTools.EncryptLoginVars (DataUtil.Hash ("device",  BGTools.GetDeviceModel (), 
				"pid", BGTools.GetDeviceID (),
				"duid", BGTools.GetDeviceID (),
				"bundleid", Configs.bundleid,
				"openduid",ExternalInterface.CyradorUDID,
				"ver", Configs.version,
				"access_token", access_token,
				"devicetoken", BGTools.GetToken (),
				"gss", Configs.GAME_ID,
				"type", Configs.platformType,
				"openid",openid,
				"name", BGTools.GetDeviceName (),
				"f", BGTools.GetDeviceLoginModel (),
				"platform", "qq",
				"lang",LocaleManager.GameSettingLang));
		Debuger.oLLog ("Tencent Http Login URL:" + url);
		StartToLogin (url, tencentWeiBoHttpLoginRequestTag);
	}
	public void baiduHttpLogin(string username, string uid) {
		isGuest = false;
		// Unlike the other logins, this one sends the caller's uid as pid, the username as name,
		// and no access token.
		string url = Configs.HttpServerBaiduUrl +
			StringTools.EncryptLoginVars (DataUtil.Hash ("device",  BGTools.GetDeviceModel (), 
				"pid", uid,
				"duid", BGTools.GetDeviceID (),
				"bundleid", Configs.bundleid,
				"openduid",ExternalInterface.CyradorUDID,
				"ver", Configs.version,
				"devicetoken", BGTools.GetToken (),
				"gss", Configs.GAME_ID,
				"type", Configs.platformType,
				"name", username,
				"f", BGTools.GetDeviceLoginModel (),
				"platform", "baidu",
				"lang",LocaleManager.GameSettingLang));
		Debuger.oLLog ("Baidu Http Login URL:" + url);
		StartToLogin (url, baiduHttpLoginRequestTag);
	}

	public void sinaWeiboHttpLogin(string access_token) {
		isGuest = false;
		string url = Configs.HttpServerSinaWeiBoUrl +
			StringTools.EncryptLoginVars (DataUtil.Hash (
						"device", BGTools.GetDeviceModel (),
						"pid", BGTools.GetDeviceID (),
						"duid", BGTools.GetDeviceID (),
						"bundleid", Configs.bundleid,
						"openduid",ExternalInterface.CyradorUDID,
						"ver", Configs.version,
						"access_token", access_token,
						"devicetoken", BGTools.GetToken (),
						"gss", Configs.GAME_ID,
						"type", Configs.platformType,
						"name", WWW.EscapeURL(BGTools.GetDeviceName ()),
						"f", BGTools.GetDeviceLoginModel (),
						"platform", "mobile",
						"lang",LocaleManager.GameSettingLang));
		Debuger.oLLog ("Sina Http Login URL:" + url);
		StartToLogin (url, sinaWeiBoHttpLoginRequestTag);
	}

	public void getServerXML () {

        // Raises the progress cap from 0.65 to 0.9 while parameters load.
        loadingStep = 0.02f;
		_GetServerXML ();
	}

	public void getMiniServerXML(){
		getServerMiniXML ();
	}

	public static void getServerMiniXML() {
		// Uses the session key and shares ServerXMLBack and the loadxmlid handle with the full
		// parameter request.
		string url = Configs.HttpServerUrl + "/main/parammini.php?sk=" + UserData.sessionKey;
		Debuger.oLLog ("getServerMiniXML:" + url);
		loadxmlid = BGHttpRequest.simpleRequest (miniServerXMLBack, BGHttpRequest.RequestType.TEXT, url, false);
	}

	/// <summary>
	/// Static so FrameDelayCall can schedule it again as a retry. The URL adds the login type,
	/// version and platform to the param path saved from login.
	/// </summary>
	public static void _GetServerXML () {
		string url = Configs.HttpServerUrl + UserData.param
            + "&devicetype=" + Configs.devicetype + "&nowver=" + Configs.version + "&isGuest=" + (isGuest ? 0 : 1)
            + "&platform=" + PlatformExtension.NormalizePlatform(Configs.curPlatformType);

        Debuger.oLLog("Get Server XML URL:" + url);
		loadxmlid = BGHttpRequest.simpleRequest (ServerXMLBack, BGHttpRequest.RequestType.BYTEARRAY, url, false);

    }

    public static void EnterHallXMl()
    {
        string url = Configs.HttpServerUrl + UserData.param
           + "&devicetype=" + Configs.devicetype + "&nowver=" + Configs.version + "&isGuest=" + (isGuest ? 0 : 1)
           + "&platform=" + PlatformExtension.NormalizePlatform(Configs.curPlatformType);

        Debuger.oLLog("EnterHallXMl:" + url);
        // Same URL as _GetServerXML, but the reply is only handled. It has no loading stage
        // change, empty-reply retry, stats or push registration.
        loadxmlid = BGHttpRequest.simpleRequest(
            data=> { WebLoginManager.instance.handleServerXML((string)data); }, 
            BGHttpRequest.RequestType.BYTEARRAY, url, false);
    }

    private static void miniServerXMLBack (object data) {
		ServerXMLBack (data);
	}

	private static void ServerXMLBack (object data) {
		Debuger.oLLog ("Get Server XML Successed!");
        try {
            // An empty reply during a login aborts it with an alert. Outside a login, the request
            // is repeated after a delay of 10.
            if (string.IsNullOrEmpty((string)data))  {
                if (onlyone != null && onlyone.isInLoading) {
                    FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.Localize("webloginfail"), true, false,String.Empty,String.Empty);
                    onlyone.cancelLogin();
                } else {
                    FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(_GetServerXML), 10);
                }
                return;
            }

            WebLoginManager.instance.handleServerXML ((string)data);
        } catch (Exception exception) {
            // Exceptions from the handler are only logged, and the code below still runs, so
            // loadingStep reaches 0.05 and the hall is still allowed to activate.
            Debuger.oLLogException (exception);
        }       
   
        loadingStep = 0.05f;

		CyradorStat.setPoint("PlayProgress", "SuccessGetParam", "登录游戏");
		// Registers the push alias using the player uid that the handled parameters provide.
		ExternalInterface.SetJPushAliasAndTags(string.Empty+HallInfo.instance.player.uid,LocaleManager.GameSettingLang,Configs.curPlatformType,Configs.version);
    }

	public void SharePlatform(string platform){
		// The reply arrives under sharePlatformTag and is handled in requestSuccessed.
		string url = Configs.HttpServerUrl + "/mobile/download/sharebonus.php?sk=" + UserData.sessionKey + "&platform="+ platform;

		Debuger.oLLog(" share PLATFORM"+url);
		BGHttpRequest.newRequest (this, BGHttpRequest.RequestType.TEXT, url, sharePlatformTag, 20f, false);

	}

	public void ClientSDKLogin(string jsonData){
		#pragma warning disable 618
		Hashtable hash = JsonExt.hashtableFromJson(jsonData);
		#pragma warning restore 618

		// A missing status counts as "0", which means failure. A non-numeric status makes
		// int.Parse throw.
		var status = hash.ContainsKey ("status") ? hash ["status"].ToString () : "0";

		if (int.Parse (status) == 0) {
			Debuger.log("client Login failed.");
			if(PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType))
			{
				LoginButtons.ShowStrongRestrictPFLoginFailedHint();
			}
			return;
		} else {
			// The SDK login is ignored during a game. From the hall, open panels are closed and
			// the hall is quit before logging in again.
			if(!Global.isInLogin()){
				if(Global.isInGame()){
					Debuger.log("In Game, ignore this actio.");
					return;
				}					
				FPanelHelper.goBackCurrent(false);
				QuitControl.QuitHall(true);
			}
			#pragma warning disable 618
			Hashtable dataHash = hash["data"] as Hashtable;

			// Missing fields become empty strings, but "data" itself must be a Hashtable.
			string userId = dataHash.ContainsKey ("user_id") ? dataHash ["user_id"].ToString () : string.Empty;
			string userName = dataHash.ContainsKey ("user_name") ? dataHash ["user_name"].ToString () : string.Empty;
			string token = dataHash.ContainsKey ("token") ? dataHash ["token"].ToString () : string.Empty;
			string platform = dataHash.ContainsKey ("platform") ? dataHash ["platform"].ToString () : string.Empty;


			// The callback does what requestSuccessed does for the tagged logins, without the
			// vaildError check or setting a login type.
			PlatformTools.instance.PlaceHttpLogin (userId, userName, token, platform, (type, cbData) => {
				UserData.analyzeLoginInfo (cbData);
				onlyone.getServerXML ();
				CyradorStat.setSignIn ();
			});

			loadingVisible = true;
			#pragma warning restore 618
		}
	}

	public void ClientSDKLogout(string data){
		FPanelHelper.goBackCurrent(false);
		QuitControl.QuitHall(true);
	}

	public static void RefashRoomSnglist(string sngPid,int sngcard,bool isAdd){

		BetterList<RoomInfo> roomlist = HallInfo.instance.roomSnglist;
		// The id is the last character of sngPid only, so "sng3" gives 3 and "sng12" gives 2. An
		// empty string throws.
		int id = System.Convert.ToInt32(sngPid.Substring(sngPid.Length - 1, 1));

		Debuger.oLLog ("__________sngid-=="+id +"  ----sngcard="+sngcard);
		if (roomlist == null)
			return;

		// Only the first matching room changes. Adding is unbounded, while removing takes one card
		// at a time and never goes below zero.
		for (int i = 0; i < roomlist.size; i++) {
			if(roomlist[i].sngid == id){
				if(isAdd){
					roomlist[i].sngcard +=sngcard;
				}else if(roomlist[i].sngcard > 0){
					roomlist[i].sngcard--;
				}
				break;
			}
		}
		HallInfo.instance.roomSnglist = roomlist;
	}
}
