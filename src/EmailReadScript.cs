/*
 * Shows one mail or one notice in the read-mail page. toShowMailInfo finds the FPEmail whose pid
 * equals FPEmail._pid, fills the header through setReadEmailPage and requests the mail body.
 * Server replies come back through BGIRequestResult.requestSuccessed and are told apart by request
 * tag: the content tag fills the body and hides the unread marker, and the gold tag applies the
 * reward and locks the collect button. getGoldbtnClick reads the static _fpemail2, so
 * setReadEmailPage has to run before it.
 */
using UnityEngine;
using System.Collections;
using GardeVio;
using System;

public class EmailReadScript : MonoBehaviour,BGIRequestResult {
	
	public GameObject showGold;
	public UILabel showStones;
	public GameObject nickname;
	public GameObject mailtitle;
	public FPBitmap headsprite;
	public GameObject emailDate;
	public GameObject emailcontent;
	public GameObject replaybtnObj;
	public GameObject btnGet;
	public GameObject getbtn1;
	public GameObject getbtn2;
	public UILabel getBouns;

	/// <summary>
	/// Set by setReadEmailPage; it is the mail whose reward getGoldbtnClick claims.
	/// </summary>
	public static FPEmail _fpemail2;
	public FPEmail noticeEmail;
	
    public GameObject jinbiobj;

    public bool isMailInfo=true;
    public bool istrue=false;

	/// <summary>
	/// Request tags, used to send each reply in requestSuccessed to the right handler.
	/// </summary>
	public const  int FPEmailContentDownload=3;
	/// <summary>
	/// Mail state codes, compared with int.Parse of FPEmail.state.
	/// </summary>
	public const int  FPEmailStateNRNG=0;
	public const int  FPEmailStateYRNG=1;
	public const int  FPEmailStateYRYG=3;
	public  const int FPEmailREQTag=1;
	public const int backrequestTag=4;
	public const int FPEmailGetGolds=6;
	public const int FPEmailDel=7;
	
	public static string golds;
	
	public static EmailReadScript onlyone;
	
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		if (requestTag==FPEmailContentDownload) 
		{
			Hashtable reply=JsonExt.hashtableFromJson(responeStr);
			Hashtable read;
			read=reply["read"] as Hashtable;
			// Expects the reply to contain read.ps; if either key is missing, the handler throws
			// before the body is shown.
			string EmailContent=read["ps"].ToString();
			Debuger.oLLog("=================="+requestTag);
			Debuger.oLLog(responeStr);
			emailcontent.GetComponent<UISysFontLabel>().Text=EmailContent;
			string authURL = Configs.HttpServerUrl+"/main/mail.php?rand="+FPDateUtils.getTimeStamp(System.DateTime.Now)+"&pid="+FPEmail._fpemail.pid+"&ac=read";
			Debuger.oLLog("Guest Http Login URL:"+authURL);
			// Hides the unread marker on the first list item whose pid matches FPEmail._pid.
			for (int i = 0; i < ReadEmailList.EmailItems.size; i++) {
				if(ReadEmailList.EmailItems[i].FpEmail.pid==FPEmail._pid)
				{
					ReadEmailList.EmailItems[i].weidu.GetComponent<UISprite>().enabled=false;
					break;
				}
			}
		}
		else if (requestTag==FPEmailGetGolds)
		{
			
			Debuger.oLLog("=================="+requestTag);
			analyzeGold(responeStr);
			// Runs after analyzeGold whatever the status, so the button is locked and the user
			// info reloaded even when no reward was credited.
			setGetBtnEnabled();
			Global.reloadUserInfo();
			
		}
		else if (requestTag == FPEmailDel) 
		{
			
			Debuger.oLLog("=================="+requestTag);
			Debug.Log(responeStr);
		}
		else if (requestTag==backrequestTag) 
		{
			Debuger.oLLog("back success");
			Debuger.oLLog(responeStr);
		}
	}
	
	void BGIRequestResult.requestFail(int requestTag)
	{

	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
		
	}
	
	void Start () {
		// Gives other scripts a static handle to this page; OnDestroy clears it.
		onlyone = this;
	}


	void OnDestroy()
	{
		onlyone = null;
	}
	
	public void toShowMailInfo()
	{
		// The loop does not break, so if several mails share the pid the last match fills the
		// page.
		for (int i = 0; i < HallInfo.instance.emaillist.size; i++) {
			if(FPEmail._pid==HallInfo.instance.emaillist[i].pid)
			{
				FPEmail _fpemail=HallInfo.instance.emaillist[i];
				setReadEmailPage(_fpemail);
				FPEmail._fpemail =_fpemail;
			}
		}
		// The body is requested even when no mail in emaillist matched.
		downLoadContent(FPEmail._pid);
	}
	
	public void toShowNoticeInfo()
	{
		Debuger.oLLog("_________@show____Notice:");
		// A notice has no gold, date or reply, so those controls are hidden and its text is used
		// directly.
		jinbiobj.SetActive(false);
		emailDate.SetActive(false);
		replaybtnObj.SetActive(false);
		nickname.GetComponent<UISysFontLabel>().Text = noticeEmail.nickname ;
		mailtitle.GetComponent<UISysFontLabel>().Text=noticeEmail.title;
		emailcontent.GetComponent<UISysFontLabel>().Text=noticeEmail.ps;
		if (headsprite != null) {
			headsprite.imageUrl = Configs.HttpServerAvatarUrl+"&type=large";
		}
	}
	
	public void setCanDel()
	{
	}
	
	public void replaybtn()
	{
		// Stores the reply mode and the current title in static FPEmail fields before the
		// write-mail panel is created.
		FPEmail.writeemailbtn = 2;
		FPEmail.titlelabel = mailtitle.GetComponent<UISysFontLabel>().Text;
		FPanelHelper.createNewPanel("writeemailPrefab",FPanelHelper.MoveType.SubNew);
	}
	
	private void setGetBtnEnabled()
	{
		showGold.GetComponent<UILabel>().text = "0";
		showStones.text = "0";
		getBouns.text = Localization.Localize("mail_get_bouns");
		btnGet.GetComponent<BoxCollider>().enabled =false;
		// The collider is disabled so the button cannot be pressed again, and it fades to half
		// opacity over half a second.
		TweenAlpha.Begin(btnGet,.5f,.5f);
	}
	
	public void analyzeGold (string str) {
		
		Debuger.oLLog("收取邮件奖励--"+str);
		
		Hashtable hash = JsonExt.hashtableFromJson(str);
		// status, golds and usergolds must be present or parsing throws; stones is optional and
		// defaults to "0".
		int status = int.Parse(hash["status"].ToString());
		string golds = hash["golds"].ToString();
		string stones = "0";
		if(hash.ContainsKey("stones"))
			stones = hash["stones"].ToString();
		string usergolds = hash["usergolds"].ToString();
		
		// The attachment icon on the matching list item is hidden before status is checked.
		for (int i = 0; i < ReadEmailList.EmailItems.size; i++) {
			if(ReadEmailList.EmailItems[i].FpEmail.pid==FPEmail._pid)
			{
				ReadEmailList.EmailItems[i].fujian.SetActive(false);
				break;
			}
		}
		
		if(status == 0)
		{
			// Golds are replaced with the server total usergolds, while stones are added locally.
			HallInfo.instance.player.golds =Convert.ToInt64(usergolds);
			HallInfo.instance.player.stones += Convert.ToInt32(stones);
			showGold.GetComponent<UILabel>().text = "0";
			showStones.text = "0";
			string message = string.Empty;
			// The message lists whichever rewards are positive; for example stones "5" and golds
			// "0" produce only the stones part.
			if(Convert.ToInt32(stones) > 0 && Convert.ToInt64(golds) > 0){
				message = Localization.Localize("getglod")+" " +stones +" "+ Localization.instance.Get("stones")+","+NumberUtil.formatLongNumber(golds)+" "+ Localization.Localize("money");
			}else if(Convert.ToInt32(stones) > 0){
				message = Localization.Localize("getglod")+" " +stones +" "+ Localization.instance.Get("stones");
			}else if(Convert.ToInt64(golds) > 0){
				message = Localization.Localize("getglod")+" " +NumberUtil.formatLongNumber(golds)+" "+ Localization.Localize("money");
			}
			FPAlert.show(this.gameObject,"success",FPAlert.AlertStyle.Message,message,true);
			GameObject.Find("Email").GetComponent<ReadEmailList>().refreshOwn();
		}else if(status == 2){
			FPAlert.show(this.gameObject,"success",FPAlert.AlertStyle.Message,Localization.Localize("getsuccess"));
		}
	}
	
	public void getGoldbtnClick()
	{
		// The session key goes into the request, while the logged URL leaves it out.
		string authURL = Configs.HttpServerUrl+"/main/mail.php?sessionKey="+UserData.sessionKey+"&ac=getgolds&pid="+_fpemail2.pid;
		Debuger.oLLog("Guest Http Login URL:"+Configs.HttpServerUrl+"/main/mail.php?ac=getgolds&pid="+_fpemail2.pid);
		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.TEXT, authURL, FPEmailGetGolds, 20f, false,false);
	}
	
	public void downLoadContent(string pid)
	{
		string authURL = Configs.HttpServerUrl+"/main/mail.php?sessionKey="+UserData.sessionKey+"&ac=read&pid="+pid;
		Debuger.oLLog("Guest Http Login URL:"+Configs.HttpServerUrl+"/main/mail.php?ac=read&pid="+pid);
		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.TEXT, authURL, FPEmailContentDownload, 20f, false,false);

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setReadEmailPage(FPEmail _fpemail){
		// Kept statically so that getGoldbtnClick knows which mail to claim.
		_fpemail2 = _fpemail;
		showGold.GetComponent<UILabel>().text = _fpemail.golds;
		showStones.text =  _fpemail.stones;
		nickname.GetComponent<UISysFontLabel>().Text = WWW.UnEscapeURL(_fpemail.nickname) ;
		mailtitle.GetComponent<UISysFontLabel>().Text = _fpemail.title;
		if (headsprite != null) {
			headsprite.imageUrl = Configs.HttpServerAvatarUrl+_fpemail.username +"&type=large";
		}
		
		// State 0 shows the current local time, turning "d/m/y time" into "y-m-d time".
		if(int.Parse(_fpemail.state)==FPEmailStateNRNG){
			// Invariant culture fixes the "/" and " " separators, so the indices below are day,
			// month, year and time.
			string date = System.DateTime.Now.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			string[] dateAndTime = date.Split(' ');
			string[] dayMonthYear = dateAndTime[0].Split ('/');
			string sdate = dayMonthYear[2] + "-" + dayMonthYear[1] + "-" + dayMonthYear[0] + " " + dateAndTime[1];
			emailDate.GetComponent<UILabel>().text = sdate;
		}
		else
		{
			// Any other state shows the stored readtime, formatted by FPDateUtils.getTime1.
			emailDate.GetComponent<UILabel>().text = FPDateUtils.getTime1(_fpemail.readtime);
		}
		showGold.GetComponent<UILabel>().text =_fpemail.golds;
		
		// In state 3 the reward has already been collected, so the button is locked; otherwise it
		// shows the receive text.
		if(int.Parse(_fpemail.state)==FPEmailStateYRYG){
			setGetBtnEnabled();
		}else{
			getBouns.text = Localization.Localize("receive");
		}
			
	}
	
}
