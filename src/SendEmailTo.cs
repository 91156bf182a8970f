/*
 * Compose panel for in-game mail that validates title, content and gold inputs and sends them as
 * mail.php "sendout" GET requests. FPEmail.writeemailbtn picks the mode: 1 writes new mail to
 * FPEmail.touid, and 2 replies to FPEmail._fpemail with a prefilled "Re:" title. sendButton
 * instead sends to the id shown in idLabel. Responses return through BGIRequestResult by tag.
 * Status 0 closes the panel and shows a success alert.
 */
using UnityEngine;
using System.Collections;
using System;

public class SendEmailTo : MonoBehaviour, BGIRequestResult{

	/// <summary>
	/// Used by the reply and sendButton paths. Its success also resets the content hint text.
	/// </summary>
	private const int sendEmailTag = 10;
	private string _fromId = "-1";
	private string sendEmailUrl = string.Empty;
    /// <summary>
    /// 发送邮件的tag
    /// </summary>
	private const int sendEmailTag2 = 11;
	public GameObject inputTitle;
	public GameObject inputGolds;
	public GameObject inputContents;
    public GameObject replybtn;
	public FPBitmap head;
	public GameObject nicknamelabel;

	public string title;
	public string content;
	public string golds;
	public GameObject inputcontentlabel;
	public static FPEmail _fpEmail3;
	public GameObject idLabel;
	public string _nickName;
	public string _userName;
	private string uid;
	public GameObject inputgoldLabel;
	public GameObject titleObj;
	public GameObject titlelabel;
	public GameObject background;
	public GameObject buttonlist;
	public FPEmail _fpEmail;

    /// <summary>
    /// Checked only in requestFail; requestSuccessed handles only tags 10 and 11, and forsendEmail
    /// sends tag 6.
    /// </summary>
    public const int FPEmailSendTag = 1;
    void BGIRequestResult.requestFail(int requestTag)
    {
        if (requestTag == FPEmailSendTag)
        {
            Debuger.oLLog("FPEmail REQ  fail!");
            Debuger.log("FPEmail REQ  fail!");
        }
    }

	void BGIRequestResult.requestSuccessedTexture (Texture texure, int requestTag)
	{
	}

	void BGIRequestResult.requestSuccessed (string responeStr, int requestTag)
	{
		Debuger.oLLog("email send back:" + responeStr);

		if (requestTag == sendEmailTag) {
			Hashtable data=JsonExt. hashtableFromJson (responeStr);
			// status 0 means success; other values are ignored silently, and a missing key throws.
			if(int.Parse(data["status"].ToString())==0){
				FPanelHelper.goBackCurrent(false);
				FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize ("huifusuccess"));
                inputcontentlabel.GetComponent<UISysFontLabel>().Text = Localization.Localize("inputcontent");
			}
        }else if (requestTag == sendEmailTag2) {
			Hashtable data=JsonExt.hashtableFromJson(responeStr);
			if(int.Parse(data["status"].ToString())==0){
				FPanelHelper.goBackCurrent(false);
				FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize ("successmail"));
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		if (FPEmail.writeemailbtn == 1) {
			titlelabel.SetActive(false);
		}
		inputgoldLabel.GetComponent<UILabel>().enabled=false;
		_fpEmail =FPEmail._fpemail;
		// Mode 1 drops any reply target. Mode 2 hides the title input and shows the fixed
		// recipient with the user-list child hidden.
		if(FPEmail.writeemailbtn==1){
			_fpEmail=null;
		}else if(FPEmail.writeemailbtn==2){
			titleObj.SetActive(false);
			_fpEmail =FPEmail._fpemail;
			buttonlist.SetActive(true);
			BGTools.FindChild(buttonlist, "ButtonUserListchild").SetActive(false);

            // Length >= 3 guards the Substring. The check is case-sensitive, so "re:hi" is kept,
            // "Hello" becomes "Re:Hello" and "Re:x" becomes "Re:Re:x".
            if (FPEmail.titlelabel.Length != 0 && FPEmail.titlelabel.Length >= 3)
            {
                //这样写判断是早期开发人员在英文服务器发送的是re:，在繁体服务区发送的是re；
                //当开发人员从繁体分服服升级到英文服的时候，导致re：变成了re；
                if (FPEmail.titlelabel.Substring(0, 3).Equals("re:"))
                {
                    titlelabel.GetComponent<UILabel>().text = FPEmail.titlelabel;
                }
                else
                {
                    titlelabel.GetComponent<UILabel>().text = "Re:" + FPEmail.titlelabel;
                }            
			}

			nicknamelabel.GetComponent<UILabel>().text=WWW. UnEscapeURL(_fpEmail.nickname);
			buttonlist.GetComponent<BoxCollider>().enabled=false;
			if(BGTools.FindChild(buttonlist, "headtoUser").GetComponent<FPBitmap>()!=null){
				BGTools.FindChild(buttonlist, "headtoUser").GetComponent<FPBitmap>().imageUrl=Configs.HttpServerAvatarUrl + _fpEmail.username + "&type=large";
			}
			nicknamelabel.GetComponent<UILabel>().text=WWW. UnEscapeURL(_fpEmail.nickname);
			nicknamelabel.SetActive(false);
		}
	}

    
    /// <summary>
    /// Assigning a sender id clears the reply target.
    /// </summary>
    public string fromId {
		set {
			_fromId = value;
			_fpEmail=null;
		} 

		get {
			return _fromId;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void Awake ()
	{
	}

	public void forsendEmail (FPEmail _fpemail)
	{
		// uid is assigned only in sendButton, so forsendEmail sends nothing before that has run.
		if (uid != null) {
			string sendEmailUrl =Configs.HttpServerUrl + "/main/mail.php?sessionKey="
				+UserData.sessionKey+"&ac=sendout&toid="+ _fpemail.fromid
					+"&title="+UnityEngine.WWW.EscapeURL(title)+"&golds="+golds+"&ps="+UnityEngine.WWW.EscapeURL(content);
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, sendEmailUrl, 6);
		}
	}

    public void setWritePage(FPEmail _fpEmail)
    {
        // Stored in the static _fpEmail3, not the instance _fpEmail used by the reply path.
        _fpEmail3 = _fpEmail;
        nicknamelabel.GetComponent<UILabel>().text = WWW.UnEscapeURL(_fpEmail.nickname);
        nicknamelabel.SetActive(false);
        if (head != null)
        {
            head.imageUrl = Configs.HttpServerAvatarUrl + _fpEmail3.username + "&type=large";
        }
        // GameObject.Find returns only active objects, so this throws when ButtonUserList is
        // absent or already hidden.
        UnityEngine.GameObject.Find("ButtonUserList").SetActive(false);
    }


	public void sendbtnClick ()
	{

		if(FPEmail.writeemailbtn==2){
		//写邮件
		inputContent2();
		// The checks are repeated because inputContent2 only alerts and does not stop the send.
		if(content.Length==0 ||!FPComTools.IsNumber(golds) ||inputcontentlabel.GetComponent<UISysFontLabel>().Text.Equals(Localization.Localize("inputcontent"))){
			return; 
		}

		//使用post方式发送邮件时出现中文等乱码
		string sendEmailUrl = Configs.HttpServerUrl + "/main/mail.php?rand="
			+FPDateUtils.getTimeStamp (System.DateTime.Now)
				+ "&params=["+_fpEmail.fromid+","+UnityEngine.WWW.EscapeURL(JsonExt.toJson("re:"+_fpEmail.title))+","
				+UnityEngine.WWW.EscapeURL(JsonExt.toJson(content))+","+golds + "] &ac=sendout&sessionKey=" + UserData.sessionKey;

        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, sendEmailUrl, sendEmailTag);
		}else if(FPEmail.writeemailbtn==1){
			//写邮件s
			inputContent ();
			if(content.Length==0 ||!FPComTools.IsNumber(golds) ||inputcontentlabel.GetComponent<UISysFontLabel>().Text.Equals(Localization.Localize("inputcontent"))){
				return;
			}else if(title.Length==0 ||inputTitle.GetComponent<UILabel>().text.Equals(Localization.Localize("mailtitle"))){
				return;
			}else if(FPEmail.touid==0){
				FPAlert.show(this.gameObject,"success",FPAlert.AlertStyle.Warnning,Localization.Localize("friend_zhuyi"));
			}else {
				string sendEmailUrl =Configs.HttpServerUrl + "/main/mail.php?sessionKey="
					+UserData.sessionKey+"&ac=sendout&toid= "+ FPEmail.touid
					+"&title="+UnityEngine.WWW.EscapeURL(title)+"&golds="+golds+"&ps="+UnityEngine.WWW.EscapeURL(content);
                BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, sendEmailUrl, sendEmailTag2);
			}
		}

	}

	/// <summary>
	/// Copies the inputs into fields, turning empty golds into "0". Non-numeric golds alert and
	/// return early, and empty or placeholder content or title only alert, so callers must check
	/// again.
	/// </summary>
	public void inputContent(){
		inputTitle.GetComponent<UILabel>().enabled=true;

		title = inputTitle.GetComponent<UILabel> ().text;
		content = inputContents.GetComponent<UIInputSysfont>().text;
		golds = inputGolds.GetComponent<UIInput>().text;
		if(golds.Length==0){
			golds="0";
		}else{if(!FPComTools.IsNumber(golds)){
			FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize ("input_integer"));
				return;
			}}
		if(content.Length==0 ||inputcontentlabel.GetComponent<UISysFontLabel>().Text.Equals(Localization.Localize("inputcontent"))){
			FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize ("no_content_null"));
		}
		if(title.Length==0 ||inputTitle.GetComponent<UILabel>().text.Equals(Localization.Localize("mailtitle"))){
			FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize ("no_title_null"));
		}

	}
	/// <summary>
	/// Same as inputContent but leaves title untouched, since the reply path builds its own.
	/// </summary>
	public void inputContent2(){
		inputTitle.GetComponent<UILabel>().enabled=true;
		content = inputContents.GetComponent<UIInputSysfont>().text;
		golds = inputGolds.GetComponent<UIInput>().text;
		if(golds.Length==0){
			golds="0";
		}else{if(!FPComTools.IsNumber(golds)){
				FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize ("input_integer"));
				return;
			}}
		if(content.Length==0 ||inputcontentlabel.GetComponent<UISysFontLabel>().Text.Equals(Localization.Localize("inputcontent"))){
			FPAlert.show (this.gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize ("no_content_null"));
		}
	}

	public void sendButton ()
	{
		inputContent ();
		// A label still showing its localized hint text counts as empty.
		if(content.Length==0 ||title.Length==0 ||!FPComTools.IsNumber(golds) ||inputcontentlabel.GetComponent<UISysFontLabel>().Text.Equals(Localization.Localize("inputcontent")) ||inputTitle.GetComponent<UILabel>().text.Equals(Localization.Localize("mailtitle"))){
			return;
		}
		// The recipient is the id in idLabel; setting uid also lets forsendEmail send.
		uid = idLabel.GetComponent<UILabel>().text;

		//Web UI相应的方法
		string sendEmailUrl2 =Configs.HttpServerUrl + "/main/mail.php?sessionKey="
			+UserData.sessionKey+"&ac=sendout&toid="+ uid
				+"&title="+UnityEngine.WWW.EscapeURL(title)+"&golds="+golds+"&ps="+UnityEngine.WWW.EscapeURL(content);
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, sendEmailUrl2, sendEmailTag);



	}

	public void friendlistbtnClick ()
	{
		int allnum = GardeVio.HallInfo.instance.friendlist.size;
		// With no friends, a message is shown instead of the list.
		if ( allnum== 0)
		{
			FPAlert.show (this.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize("havenofriend"), true);
			return;
		}


		// The friend list loads as a child panel, and the content input's collider is disabled
		// while it is open.
		GameObject go=FPanelHelper.loadSource("emailfriendlistback",this.transform);
		GameObject.Find("InputEmailContent").GetComponent<BoxCollider> ().enabled=false;
        //UISysFontLabel为SystemFont，不需要重新赋值，Unlimiter.Smart时，要求重新赋值。
        GameObject.Find("input").GetComponent<UISysFontLabel>().Text = string.Empty;
        GameObject.Find("input").GetComponent<UISysFontLabel>().enabled = false;
	}

	
}
