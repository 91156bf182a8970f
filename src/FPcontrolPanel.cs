/*
 * Drives one row of the mail list. It fills the row from an FPEmail (a personal mail or a notice),
 * slides the row aside to reveal a delete button, and opens the EmailRead panel on click. A
 * personal row's GameObject name is set to "pid|golds", and deleteMail and OnClickDelay read the
 * pid and golds back by splitting that name. initPersonEmail must therefore run before either of
 * them. The delete request answers through BGIRequestResult with the FPEmailDel tag, and the mail
 * list is then refreshed.
 */
using UnityEngine;
using System.Collections;
using System;

public class FPcontrolPanel : MonoBehaviour ,BGIRequestResult {
	/// <summary>
	/// Request tag for the delete call; requestSuccessed only reacts to this tag.
	/// </summary>
	private const int FPEmailDel=1;
	
	public GameObject buttonDel;
	
	
	//游戏显示背景
	public GameObject headAndTitle;
	
	//文字，头像,未读图标
	public GameObject headLabel;

	public GameObject buttonReply;
	//下一个预置
	public GameObject PersonMailPrefab;
	//用户头像
	public FPBitmap defaultProfile;
	
	public GameObject emailTitle;
	public GameObject emailDate;
	public GameObject fujian;
	public GameObject weidu;
	public GameObject obj2;
	
	public GameObject mailReadObj;
	public GameObject mailListObj;
	public GameObject writeMailObj;
	private bool isdel=false;
	
	//当前邮箱
	public FPEmail _fpMail;
	/// <summary>
	/// Static, so every row shares it: it holds the golds of whichever personal mail was
	/// initialised last, not necessarily this row's.
	/// </summary>
	public static string golds;
	
	public GameObject obj3;
	private UIGrid grid;
	//邮件选项框宽度
	private float headX;
	private float mailX;
	private float obj2X;
	
	private bool isDel;

	/// <summary>
	/// The response body is not parsed. Any successful reply carrying the delete tag refreshes the
	/// owning mail list and sets its delete flag.
	/// </summary>
	void BGIRequestResult.requestSuccessed (string responeStr,int requestTag)
	{
		if(requestTag == FPEmailDel)
		{
			ReadEmailList.read_Email.refreshOwn();
			ReadEmailList.delbool = true;
		}
	}
	
	void BGIRequestResult.requestFail (int requestTag)
	{
		
	}
	
	void BGIRequestResult.requestSuccessedTexture (UnityEngine.Texture texure, int requestTag)
	{
		
	}
	
	// Use this for initialization
	void Start () {
		// Both buttons start hidden; deletebtn and delEmailOnClick show them later.
		buttonDel.SetActive(false);
		buttonReply.SetActive(false);
	}
	//仅仅取并定义了邮件的get和set方法
	public FPEmail _fpemail
	{
		get{
			return _fpMail;
		}
		set{
			_fpMail = value;
		}	
	}
	
	//传递邮件被删除一封
	public void deletebtn(){
		// Each call flips isdel. When isdel is true, the delete button rotates to 90 degrees, obj2
		// is hidden and reply is shown. Otherwise the button rotates back to 0, obj2 is shown and
		// reply is hidden.
		UnityEngine.GameObject delButton = BGTools.FindChild(PersonMailPrefab,"delbtn");
		if(isdel){
			obj2X = obj2.transform.localPosition.x;
			TweenRotation.Begin(delButton,0.1f, Quaternion.Euler(new Vector3(0f,0f,90f)));
			obj2.SetActive(false);
			buttonReply.SetActive(true);
			isdel = false;
		}else{
			obj2X = obj2.transform.localPosition.x;
			obj2.SetActive(true);
			buttonReply.SetActive(false);
			TweenRotation.Begin(delButton,0.1f, Quaternion.Euler(new Vector3(0f,0f,0f)));
			isdel = true;
		}
	}
	
	private void moveObj(){
	}
	
	//显示回复
	private void buttonReplyShow(){
		buttonReply.SetActive(true);
	}
	
	private void Update(){
		
	}	
	
	
	private void deleteMail()
	{
		// The pid is the part before '|' in the name set by initPersonEmail. For example, a row
		// named "123|50" deletes pid 123, sent as the one-element list [123].
		string[] names = gameObject.name.Split(new char[]{'|'});
		
		string url = Configs.HttpServerUrl + "/main/mail.php?sessionKey=" + UserData.sessionKey+"&ac=delete&pids=[" +names[0]+ "]";
		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.TEXT,url,FPEmailDel,20.0f,false,false);
	}
	
	
	IEnumerator WaitAndRun( float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// After the wait, the parent's UIGrid is asked to lay out its children again on its next
		// update.
		transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
	}
	
	//列表刷新
	public void reflesh()
	{
		// GameObject.Find returns null when no object named GridEmail2 exists, and the
		// GetComponent call then throws a NullReferenceException.
		GameObject.Find("GridEmail2").GetComponent<UIGrid>().repositionNow = true;
	}
	
	public void delEmailOnClick(){
		// Because isdel is set here, the next deletebtn call takes the rotate-to-90 branch.
		isdel = true;
		//头像和标题移动距离设置
		headX = BGTools.FindChild(PersonMailPrefab,"headObj").transform.localPosition.x+70;
		mailX = obj3.transform.localPosition.x+70;
		//移动头像和标题
		TweenPosition.Begin(headAndTitle,0.1f,new Vector3(headX,0f,0));
		//移动邮箱
		TweenPosition.Begin(obj3,0.1f,new Vector3(mailX,0f,0));
		//显示删除按钮
		UnityEngine.GameObject delButton = BGTools.FindChild(PersonMailPrefab,"delbtn");
		delButton.SetActive(true);
	}	
	public void canceldelEmailOnClick(){
		// The return target is the x read at this moment minus 70, so a row sitting at 80 goes
		// back to 10.
		headX = BGTools.FindChild(PersonMailPrefab,"headObj").transform.localPosition.x;
		mailX = obj3.transform.localPosition.x;
		UnityEngine.GameObject delButton = BGTools.FindChild(PersonMailPrefab,"delbtn");
		//按钮隐藏
		delButton.SetActive(false);
		TweenRotation.Begin(delButton,0.1f, Quaternion.Euler(new Vector3(0f,0f,0f)));
		//图片和邮箱复原
		headX = headX - 70;
		mailX = mailX - 70;
		//移动头像和标题
		TweenPosition.Begin(headAndTitle,0.1f,new Vector3(headX,0f,0));
		//移动邮箱
		TweenPosition.Begin(obj3,0.1f,new Vector3(mailX,0f,0));
		headX = BGTools.FindChild(PersonMailPrefab,"headObj").transform.localPosition.x;
		mailX = obj3.transform.localPosition.x;
		BGTools.FindChild(PersonMailPrefab,"ButtonDel").SetActive(false);	
	}
	
	//显示邮件信息,动画窗口Create
	private void OnClick()
	{	
		// isMailInfo is 0 for personal mails (set by initPersonEmail) and 1 for notices (set by
		// InitPersonEmail2). It selects the SubAdd or SubNew panel move.
		if(_fpMail.isMailInfo==0)
		{
			FPanelHelper.createNewPanel("EmailRead",FPanelHelper.MoveType.SubAdd);
		}
		else
		{
			FPanelHelper.createNewPanel("EmailRead",FPanelHelper.MoveType.SubNew);
		}
		// The panel is filled only after 0.2 s, once it has had time to set
		// EmailReadScript.onlyone.
		FrameDelayCall.AddTime(OnClickDelay,0.2f, this,true, false);
	}
	private void OnClickDelay(){
		
		// If the EmailRead panel has not appeared by then, nothing is shown.
		if(EmailReadScript.onlyone != null)
		{
			//区分是奖励邮箱还是好友邮箱
			if(_fpMail.isMailInfo==1)
			{
				EmailReadScript.onlyone.noticeEmail=_fpMail;
				EmailReadScript.onlyone.toShowNoticeInfo();
			}
			else
			{
				// Personal mails pass their pid and golds to the reader through static fields.
				// Both values are read from this row's name, so golds is the text after '|'.
				string[] names = gameObject.name.Split(new char[]{'|'});
				FPEmail._pid = names[0];
				EmailReadScript.golds = names[1];
				EmailReadScript.onlyone.toShowMailInfo();
			}
		}
	}
	
	/// <summary>
	/// Same accessor as _fpemail; both wrap _fpMail.
	/// </summary>
	public FPEmail FpEmail
	{
		get{
			return _fpMail;
		}
		set{
			_fpMail=value;
		}	
	}
	
	//通知邮件
	public void InitPersonEmail2(FPEmail _fpEmail)
	{
		// Notice rows never show the unread or attachment icons and have an empty date. The fixed
		// localized header replaces the sender's name.
		weidu.GetComponent<UISprite>().enabled = false;
		if(defaultProfile!=null)
			defaultProfile.imageUrl=Configs.HttpServerAvatarUrl+_fpEmail.username+"&type=large";
		_fpMail=_fpEmail;
		_fpMail.isMailInfo = 1;
		headLabel.GetComponent<UISysFontLabel>().Text=Localization.instance.Get("chat2");
		emailTitle.GetComponent<UISysFontLabel>().Text=_fpEmail.title;
		emailDate.GetComponent<UILabel>().text="";
		weidu.GetComponent<UISprite>().enabled = false;
		fujian.GetComponent<UISprite>().enabled = false;
	}
	
	//个人邮件
	public void initPersonEmail(FPEmail  _fpEmail)
	{
		weidu.GetComponent<UISprite>().enabled = false;
		mailX = BGTools.FindChild(PersonMailPrefab,"obj").transform.localPosition.x;
		
		if(defaultProfile!=null)
		{
			defaultProfile.imageUrl=Configs.HttpServerAvatarUrl+_fpEmail.username+"&type=large";
		}
		_fpMail=_fpEmail;
		_fpMail.isMailInfo = 0;
		// The nickname arrives URL-escaped and is decoded for display.
		headLabel.GetComponent<UISysFontLabel>().Text=WWW.UnEscapeURL(_fpEmail.nickname);
		emailTitle.GetComponent<UISysFontLabel>().Text=_fpEmail.title;
		emailDate.GetComponent<UILabel>().text=FPDateUtils.getTime1(_fpEmail.sendtime);
		// State 0 shows the unread marker, and states 1 to 3 hide it. Any other value leaves the
		// marker hidden, as set at the top of this method.
		if(int.Parse(_fpEmail.state)==0)
		{
			weidu.GetComponent<UISprite>().enabled = true;
		}
		else if(int.Parse(_fpEmail.state)==1)
		{
			weidu.GetComponent<UISprite>().enabled = false;
		}
		else if(int.Parse(_fpEmail.state)==2||int.Parse(_fpEmail.state)==3)
		{
			weidu.GetComponent<UISprite>().enabled = false;
		}
		// Positive golds show the attachment icon and zero hides it. Non-numeric text makes
		// int.Parse throw.
		if(int.Parse(_fpEmail.golds)>0)
		{
			golds = _fpEmail.golds;
			fujian.GetComponent<UISprite>().enabled = true;
		}else if(int.Parse(_fpEmail.golds)==0){
			golds = "0";
			fujian.GetComponent<UISprite>().enabled = false;
		}
		// This name is the only link from the row to the pid and golds used by deleteMail and
		// OnClickDelay.
		gameObject.name = _fpemail.pid+"|"+_fpemail.golds;
		
	}
	
	
	
}
