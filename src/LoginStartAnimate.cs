/*
 * Runs the login scene's opening. Normally it fades in the logo and language panel, queues
 * auto-login or platform login, shows the login buttons and then reads the version reply in
 * checkVerRes. When the static passLoginAni is set, it skips all that, loads the hall additively
 * and drives the loading bar from Update until the hall intro starts. The static flags
 * updateIsShowed and noticeIsShowed limit the update alert and the notice to one showing each
 * while they stay set.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoginStartAnimate : MonoBehaviour
{

	/// <summary>
	/// logo背景
	/// </summary>

	public UIPanel logos;
	public UIPanel langSelect;
	public UISprite startLogoSign;
	public UITexture linmm;

	public GameObject[] loginbuttons;
	
	public GameObject notice;
	public GameObject loginPanel;
	public LoginEff loginEff;
	private bool tweenFinish = false;
	
	private Hashtable checkverdata;

	public string checkVerRes = null;
	
	public static LoginStartAnimate onlyone = null;

	public static bool passLoginAni=false;
	
	public static bool updateIsShowed = false;
	
	public static bool noticeIsShowed = false;

	public static bool outgame=false;


	private void Awake()
	{
		onlyone = this;
		if (!passLoginAni)
		{
			langSelect.alpha = 0;
			logos.alpha = 0;
		}
		else
		{
			logos.alpha = 1;
			startLogoSign.alpha = 0;
			langSelect.alpha = 0;
			// On the return path hall loading starts here and Update tracks it, with updateCount 0
			// marking the first finished frame.
			StartCoroutine(LoginSceneManager.onlyone.LoadHallAdd());
			LoadingControl.show(true);
			updateCount = 0;
		}
	}
	int updateCount;

	void Update()
	{
		if (passLoginAni)
		{
			if (LoginSceneManager.onlyone.hallasync.progress >= 1)
			{
				// On the first frame after loading finishes, this consumes any pending room-list
				// or tournament request and opens it three frames later.
				if (updateCount == 0)
				{
					Debuger.oLLog("RoomData.EnterTableByList" + RoomData.EnterTableByList + "," + RoomData.EnterSngRoomList + "," + RoomData.EnterHall);
					if (RoomData.EnterTableByList)
					{
						RoomData.EnterTableByList = false;
						FrameDelayCall.Add(delegate()
						{
							HallButtons.OpenRoomList(null);
						}, 3, this);
					}
					else
					if (RoomData.EnterSngRoomList)
					{
						RoomData.EnterSngRoomList = false;
						FrameDelayCall.Add(delegate()
						{
							HallButtons.GoTourament(null);
						}, 3, this);
					}
					RoomData.EnterHall = false;
					if (!HallStartAnimate.onlyone)
					{
						// Returning here skips the updateCount step, so this branch runs again
						// next frame until the hall intro object exists. The RoomData flags are
						// already cleared, so nothing is queued twice.
						return;
					}
					HallStartAnimate.onlyone.HallFlyIn();
				}
				updateCount += 2;
				// The bar's second half: each frame adds 0.02, so updateCount 2 gives 0.52 and 50 gives
				// 1. The first half comes from hallasync.progress / 2.
				LoadingControl.setProgress((float)(updateCount) / 100f + 0.5f);

				if (updateCount >= 50)
				{
					// The bar is hidden and passLoginAni cleared only once the hall intro object
					// exists, and until then updateCount keeps growing.
					if (HallStartAnimate.onlyone != null)
					{
						passLoginAni = false;
						LoginSceneManager.onlyone.hallasync = null;
						LoadingControl.hide();
					}
				}
			}
			else
			{
				LoadingControl.setProgress (LoginSceneManager.onlyone.hallasync.progress / 2f);
			}
			loginPanel.SetActive(false);
		}
	}
	
	public void toControlLogo(bool status){
		loginPanel.SetActive (status);
	}
	
	
	void OnDestroy(){
		onlyone=null;
	}
	
	
	void Start()
	{	
		Debuger.oLLog("LoginStartAnimate => Start : " + passLoginAni);
		if (!passLoginAni){
			// The intro starts 10 frames in, and auto-login and platform login wait 50 frames.
			FrameDelayCall.Add(this.StartAni,10);
			Debuger.oLLog("___________():"+Configs.curPlatformType);
			Debuger.oLLog("_________autoLogin___%:"+UserData.autoLogin+"______________:"+PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType));
			if (UserData.autoLogin==1&&!PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType)){
				Debuger.oLLog("____LoginSceneManager.onlyone_______():"+LoginSceneManager.onlyone);
				FrameDelayCall.Add(LoginSceneManager.onlyone.checkAutoLogin,50);
			}
			
			if(PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType)){
				FrameDelayCall.Add(delegate() {
					LoginButtons.PlatformLogin(Configs.curPlatformType);
				},50);
			}
		}
	}
	
	
	private void StartAni(){
		TweenAlpha.Begin(startLogoSign.gameObject, 1f, 0).method = UITweener.Method.EaseOut;
		TweenAlpha logoFade = TweenAlpha.Begin(logos.gameObject, 1f, 1);
		logoFade.delay = 0.7f;
		logoFade.method = UITweener.Method.EaseOut;
		logoFade.onFinished = FinishTween;
		if(showLogin){
		TweenAlpha langFade = TweenAlpha.Begin(langSelect.gameObject, 1f, 1);
		langFade.delay = 1;
		langFade.method = UITweener.Method.EaseOut;
		}
	}

	public bool showLogin
	{
		get{
			// This is false only when autoLogin and loginType are both nonzero and the platform is
			// strongly restricted.
			return UserData.autoLogin==0 ||  UserData.loginType==0 || !PlatformTools.IsPlatformStrongRestrict(Configs.curPlatformType);
		}
	}
	private void FinishTween(UITweener tw)
	{
		// When outgame is set the effect is still shown, but the buttons and the version check are
		// skipped.
		if(outgame){
			outgame=false;
			loginEff.SetActive();
			return;
		}

		Debuger.oLLog("______登陆按钮出现_____&:" + showLogin);
		if (showLogin)
		{
			LoginButtons.FlyInButtons();
		}
		
		tweenFinish = true;
		loginEff.SetActive();
		
		FrameDelayCall.Add(this.showCheckVerDelay, 60,this);
	}
	
	void showCheckVerDelay(){
		Debuger.oLLog("___________is only this");
		showCheckVer(false);
	}
	void showTip(){
		Debuger.oLLog("____show");
		FPAlert.show(this.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.instance.Get("lastVersion"));
	}
	public void showCheckVer(bool isLogin=false)
	{
		Debuger.oLLog("___________________________________@:"+isLogin);
		// Nothing shows until the version reply has arrived and the intro tween has finished. A
		// login-triggered call shows the latest-version tip instead.
		if (checkVerRes == null || !tweenFinish) {
			if(isLogin){
				showTip();
			}
			return;
		}
		
		if (gameObject == null) return;
		
		if(string.IsNullOrEmpty(checkVerRes)){
			return;
		}
		
		Debuger.oLLog("版本----->"+checkVerRes);
		Hashtable checkVerHash = JsonExt.hashtableFromJson(checkVerRes);
		
		if (checkVerHash == null) {
			if(isLogin){
				showTip();
			}
			return;
		}
		
		checkverdata = checkVerHash;
		
		//显示升级框
		if(!updateIsShowed && checkVerHash.ContainsKey("status") && checkVerHash["status"].ToString()=="1"){
			updateIsShowed=true;
			FrameDelayCall.Add(delegate() {
				FPAlert.AlertStyle alertStyle = FPAlert.AlertStyle.Message;
				bool mustUpdate = false;
				if (checkVerHash.Contains("mustupdate") && checkVerHash["mustupdate"].ToString().Equals("1")) {
					alertStyle = FPAlert.AlertStyle.Enforce;
					mustUpdate = true;
				}
				FPAlert.show(gameObject, "goDownloadNew", alertStyle, checkVerHash["updateinfo"].ToString(), mustUpdate, false, string.Empty, string.Empty);
				Debuger.oLLog("__________this is who");
			},100,this);
		}
		
		// Automatic calls stop here if a notice was already shown or if the loading or hall
		// screens are up. A login-triggered call goes on regardless.
		if (noticeIsShowed || notice == null || LoadingControl.onlyone != null || HallStartAnimate.onlyone != null) {
			if(!isLogin)
			return;
		}
		
		string title = null;
		string body = null;
		
		// A non-empty noticetitle wins; otherwise an update status falls back to the update text
		// under a localized title.
		if (checkVerHash.ContainsKey("noticetitle") && checkVerHash["noticetitle"]!=null && checkVerHash["noticetitle"].ToString().Length > 0) {
			title = checkVerHash["noticetitle"].ToString();
			body = checkVerHash["noticebody"].ToString();
		} else if (checkVerHash["status"].ToString() == "1") {
			body = checkVerHash["updateinfo"].ToString();
			title = Localization.Localize("newversion");
		}
		
		if (title != null) {
			noticeIsShowed=true;
			notice.GetComponent<LoginNoticeControl>().SetNotice(title, body);
		}
	}

	
	public void LoginFadeOut()
	{
		LoginButtons.FlyOutButtons();
		TweenAlpha ta = TweenAlpha.Begin(langSelect.gameObject, 0.1f, 0);
		ta.delay = 0f;
		ta.method = UITweener.Method.EaseOut;
		ta.onFinished = this.LoginFadeOutFinish;

		// This needs HallStartAnimate.onlyone to exist. Clearing noticeIsShowed lets the notice
		// show again on the next login screen.
		HallStartAnimate.onlyone.HallFlyIn();

		notice.GetComponent<LoginNoticeControl>().FadeOut();
		noticeIsShowed=false;
	}
	
	public void LoginFadeIn()
	{
		Debuger.oLLog("_______登陆组件淡:_");
		TweenAlpha ta = TweenAlpha.Begin(langSelect.gameObject, 1, 1);
		ta.method = UITweener.Method.EaseOut;
		LoginButtons.processButtons();
		LoginButtons.FlyInButtons();
		tweenFinish = true;
		FrameDelayCall.Add(delegate() {
			showCheckVer();
		},60);
	}
	
	private void LoginFadeOutFinish(UITweener tw)
	{
	}

	public void goDownloadNew(){
		// Opens appurl when it is given; otherwise it passes appdownload to the external
		// interface.
		if(string.IsNullOrEmpty(checkverdata["appurl"].ToString())){
			ExternalInterface.callExtern(100, null, checkverdata["appdownload"].ToString());
		}else{
			Application.OpenURL(checkverdata["appurl"].ToString());
		}
	}
}
