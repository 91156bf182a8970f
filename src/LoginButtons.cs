/*
 * Builds up to four login buttons from loginTypes, slides them on and off screen, and sends each
 * click to the matching login path. processButtons must run first: it labels each button, binds
 * its click handler and parks it at its hidden position. FlyInButtons and FlyOutButtons then tween
 * only the active buttons. Platform logins end in OnPlatformLoginFinish, which loads the server
 * list, or on empty data cancels loading and may offer a retry.
 */
using UnityEngine;
public class LoginButtons
{
	/// <summary>
	/// Must be filled before processButtons runs; the order of entries decides which login type
	/// each button slot shows.
	/// </summary>
	public static UserData.LoginType[] loginTypes;
	
	/// <summary>
	/// Shared by the click handlers and cleared by unlock or FlyInButtons, so after one click the
	/// others are dropped until then.
	/// </summary>
	static bool clickLock = false;
	/// <summary>
	/// Set to false by FlyOutButtons and set to true only by the delayed call queued in
	/// FlyInButtons.
	/// </summary>
	public static bool AniFinish = false;
	/// <summary>
	/// Indexed by button slot, so a fifth active button would index past these four-entry arrays.
	/// </summary>
	public static Vector3[] hidePos = new Vector3[] {
									 new Vector3(260, 190, 0),
		                          	 new Vector3(260, 90, 0),
                                     new Vector3(260, -10, 0),
                                     new Vector3(260, -110, 0),
                                };
	public static Vector3[] showPos = new Vector3[] {
		new Vector3(-260, -80, 0),
		new Vector3(-260, -180, 0),
		new Vector3(-260, -280, 0),
		new Vector3(-260, -380, 0),
		};
	/// <summary>
	/// Indexed by the numeric LoginType value: 1 binds FacebookClick, 2 GuestClick and so on up to
	/// 9 AnZhiClick, while 0 binds no handler.
	/// </summary>
	static UIEventListener.VoidDelegate[] clicks = new UIEventListener.VoidDelegate[]{
		null,
		FacebookClick,
		GuestClick,
		WeiboClick,
		TencentClick,
		CyradorClick,
		BaiduClick,
		MmyClick,
		QiHooClick,
		AnZhiClick
	};
	
	
	public static void processButtons()
	{
		LoginStartAnimate.onlyone.toControlLogo(true);
		GameObject[] loginbuttons = LoginStartAnimate.onlyone.loginbuttons;
		for(int i=0,max=loginbuttons.Length; i<max; i++){
			// Slots with no login type are hidden, so FlyInButtons and FlyOutButtons skip them.
			if(i >= loginTypes.Length)
			{
				loginbuttons[i].SetActive(false);
			}
			else
			{
				// This writes into loginTypes itself, so once an account exists the guest slot
				// stays GardeVio on every later call.
				if(CyradorRegLoginManager.isCyradorAcccountCreate == true && loginTypes[i] == UserData.LoginType.GUEST){
					loginTypes[i] = UserData.LoginType.GardeVio;
				}
				loginbuttons[i].SetActive(true);
				int typeOfUI = (int)loginTypes[i];
				
				if(typeOfUI == 1)
                {
                    loginbuttons[i].GetComponentInChildren<UILocalize>().key = "Login1";
                }
                else
                {
                    // The label key is "Login" followed by the type's number, e.g. type 3 gives
                    // "Login3"; Localize then applies it.
                    loginbuttons[i].GetComponentInChildren<UILocalize>().key = "Login" + typeOfUI;
                }
                
				loginbuttons[i].GetComponentInChildren<UILocalize>().Localize();
				Debuger.oLLog("______btnEvent:"+loginbuttons[i].name+"________loginType:"+loginTypes[i]+"----"+(int)loginTypes[i]);
				UIEventListener.Get(loginbuttons[i]).onClick =  clicks[(int)loginTypes[i]];
				Debuger.oLLog("LoginButtons:"+loginTypes[i]);
				// Parked here so FlyInButtons can slide it in from the same point.
				loginbuttons[i].transform.localPosition = hidePos[i];
			}
		}
	}
	public static void FlyInButtons()
	{
		Debuger.oLLog("_____________飞入场景");
		clickLock = false;
		GameObject[] loginbuttons = LoginStartAnimate.onlyone.loginbuttons;
		for(int i=0,max=loginbuttons.Length; i<max; i++){
			if(!loginbuttons[i].active)
				continue;
			// Later slots start later and run longer: slot 2 waits 0.2 s and moves for 0.3 s, so
			// it ends at 0.5 s.
			TweenPosition tween = TweenPosition.Begin(loginbuttons[i], 0.2f+0.05f*i, new Vector3(showPos[i].x,showPos[i].y,showPos[i].z));
			tween.delay = 0.1f*i;
			tween.method = UITweener.Method.EaseOut;
			tween.from = hidePos[i];
			tween.enabled = true;
			tween.to = showPos[i];
		}
		// With four buttons the wait passed is 4*0.1+0.3 = 0.7, while the last tween ends at
		// 0.3+0.35 = 0.65 seconds.
		FrameDelayCall.AddTime( delegate(){
			AniFinish = true;
		},loginbuttons.Length*0.1f+0.3f);
	}
	public static void FlyOutButtons()
	{
		AniFinish = false;
		GameObject[] loginbuttons = LoginStartAnimate.onlyone.loginbuttons;
		for(int i=0,max=loginbuttons.Length; i<max; i++){
			if(!loginbuttons[i].active)
				continue;
			// No from value is set, so each button leaves from wherever it sits now.
			TweenPosition tween = TweenPosition.Begin(loginbuttons[i], 0.2f, hidePos[i]);
			tween.delay = 0.1f*i;
			tween.method = UITweener.Method.Linear;
			tween.enabled = true;
		}
	}
	public static void BaiduClick(GameObject button)
	{
		// The lock is released later by unlock through FrameDelayCall, or by the next
		// FlyInButtons.
		if(clickLock)
			return;
		clickLock = true;
		FrameDelayCall.Add(unlock,20);
		// Uses the configured platform, not a fixed one, as do FacebookClick, QiHooClick and
		// AnZhiClick.
		PlatformLogin(Configs.curPlatformType);
	}
	
    public static void FacebookClick(GameObject button)
    {
        // The network check runs before the lock is taken, so a failed check does not block the
        // next click.
        if(!Global.checkLocalNet())
        {
            return;
        }
        if(clickLock)
            return;
        clickLock = true;
        FrameDelayCall.Add(unlock,20);
        PlatformLogin(Configs.curPlatformType);
	}
       
	public static void GuestClick(GameObject button)
	{
		if(!Global.checkLocalNet())
		{
			return;
		}
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
		Debuger.oLLog("LoginSceneManager.onlyone-->"+LoginSceneManager.onlyone);
		LoginSceneManager.onlyone.guestHttpLogin();
	}
	public static void CyradorClick(GameObject button)
	{
		if(!Global.checkLocalNet())
		{
			return;
		}
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
		CyradorRegLoginManager.GoLoginReg(CyradorRegLoginManager.formType.Login);
	}
	public static void TencentClick(GameObject button)
	{
		if(!Global.checkLocalNet())
		{
			return;
		}
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
        PlatformLogin(PlatformType.PLATFORM_TENCENT);
	}
	public static void WeiboClick(GameObject button)
	{
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
	}
	
	public static void MmyClick(GameObject button)
	{
		
	}
	
	public static void QiHooClick(GameObject button)
	{
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
        PlatformLogin(Configs.curPlatformType);
	}
	
	public static void AnZhiClick(GameObject button)
	{
		if(clickLock)
			return;
		clickLock = true;
        FrameDelayCall.Add(unlock,20);
        PlatformLogin(Configs.curPlatformType);
	}
	
	private static void unlock()
	{
		clickLock = false;	
	}
    
    public static void PlatformLogin(PlatformType type)
    {
        Debuger.oLLog ("PlatformLogin : " + type.NormalizePlatform());
        // The first delegate shows the loading view; OnPlatformLoginFinish receives the login
        // result.
        PlatformTools.instance.IssuePlatformLogin(type,delegate(PlatformType pf, string data){
			LoginSceneManager.onlyone.loadingVisible = true;
		},OnPlatformLoginFinish);
    }
    
    private static void OnPlatformLoginFinish(PlatformType type, string data)
    {
        Debuger.oLLog("OnPlatformLoginFinish----" + data);
        // Null or empty data counts as a failed login.
        if(string.IsNullOrEmpty(data))
        {
            if(LoadingControl.onlyone != null)
            {
                LoadingControl.onlyone.OnCancel(null);
            }
            
            // Only strongly restricted platforms get the retry hint; for other platforms the
            // loading view is only cancelled.
            if(PlatformTools.IsPlatformStrongRestrict(type))
            {
                ShowStrongRestrictPFLoginFailedHint();
            }
            
            return;
        }
        
        UserData.analyzeLoginInfo(data);
        LoginSceneManager.onlyone.getServerXML();
        CyradorStat.setPoint("PlayProgress", "FacebookLogin", "登录游戏");
    }
    
    public static void ShowStrongRestrictPFLoginFailedHint()
    {
        // Checks the configured platform, not the type that failed; confirming the alert calls
        // PlatformLogin again, so each further failure shows the alert again.
        if(PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType))
        {
            FPAlert.show (null, string.Empty, FPAlert.AlertStyle.Warnning, Localization.Localize("platform_login_failed_hint"), true, false, string.Empty, string.Empty).sureCallBack = ()=>
            {
                LoginButtons.PlatformLogin(Configs.curPlatformType);
            };
        }
    }
}
