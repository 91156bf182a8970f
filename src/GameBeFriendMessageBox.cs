/*
 * A modal box that asks whether to add a user as a friend, with at most one open at a time through
 * the static insance. A static factory instantiates the prefab under "Panel" and stores a uid, or
 * a username with a ret code, on the new box. Start later uses these to request the user's info
 * and avatar. The text reply fills the name and message labels, and the image reply adds a
 * fading-in avatar. OK sends a befriend message over the socket only when ret is 0, and either
 * button closes the box.
 */
using UnityEngine;
using System.Collections;

public class GameBeFriendMessageBox : MonoBehaviour,BGIRequestResult {

	public GameObject nameLabel;
	public GameObject okLabel;
	public GameObject headBackground;
	public GameObject messageInfoLabel;
	
	public UIButtonHelper okButtonHelper;
	public UIButtonHelper cancelButtonHelper;
	
	/// <summary>
	/// Static handle to the open box; null when none is open.
	/// </summary>
	public static GameBeFriendMessageBox insance=null;
	
	private int _uid;
	private string _username;
	
	private static GameObject gameBeFriendMessageBox;
	
	/// <summary>
	/// Defaults to -1, so boxes made from a uid alone never send the befriend message on OK.
	/// </summary>
	private int _ret=-1;
	
	void BGIRequestResult.requestSuccessed (string responeStr,int requestTag)
	{
		Debuger.oLLog (responeStr);
		Hashtable hash=JsonExt.hashtableFromJson (responeStr);
		// The reply must be JSON carrying a "nickname" entry for the name label.
		nameLabel.GetComponent<UISysFontLabel>().Text=(string)hash["nickname"];
		
		messageInfoLabel.GetComponent<UISysFontLabel>().Text=Localization.Localize("makefriend");
	}
	
	void BGIRequestResult.requestFail (int requestTag)
	{
		
	}
	
	void BGIRequestResult.requestSuccessedTexture (Texture texure, int requestTag)
	{
		// The avatar is a new UITexture child placed at the background's x and y but at z -100,
		// scaled to 66 by 66, and drawn one depth above the background. Its alpha starts at 0 and
		// tweens to 1 over one second.
		UITexture uiTexture= NGUITools.AddWidget<UITexture>(gameObject);
		Vector3 pos=headBackground.transform.localPosition;
		uiTexture.gameObject.transform.localPosition=new Vector3(pos.x,pos.y,-100);
		uiTexture.material=new Material(Shader.Find("Unlit/Transparent Colored"));
		uiTexture.material.mainTexture=texure;
		uiTexture.transform.localScale=new Vector3(66,66,0);
		uiTexture.gameObject.transform.parent=gameObject.transform;
		uiTexture.depth=headBackground.GetComponent<UISprite>().depth+1;
		uiTexture.alpha=0;
		
		TweenAlpha.Begin(uiTexture.gameObject,1,1);
	}
	
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps handlers from piling up when the
		// box is disabled and enabled again.
		okButtonHelper.clickListener+=OnOkButtonClick;
		cancelButtonHelper.clickListener+=OndestroyClick;
	}
	void OnDisable()
	{
		okButtonHelper.clickListener-=OnOkButtonClick;
		cancelButtonHelper.clickListener-=OndestroyClick;
	}

	// Use this for initialization
	void Start () {
		/*
		 * 查询用户信息
		 * */
		if(_username!=null)
		{	
			// A username, when set, is preferred over the uid. Both requests use tag 1; the text
			// and image replies arrive through different callbacks.
			BGHttpRequest.newRequest (this,BGHttpRequest.RequestType.TEXT,Configs.UserInfo+"?type=username&username="+_username,1);
			/*
			 * 获取用户头像
			 * */
			BGHttpRequest.newRequest (this,BGHttpRequest.RequestType.IMAGE,Configs.HttpServerAvatarUrl+_username,1);
		}
		else
		{
			BGHttpRequest.newRequest (this,BGHttpRequest.RequestType.TEXT,Configs.UserInfo+"?type=uid&uid="+_uid,1);
			/*
			 * 获取用户头像
			 * */
			BGHttpRequest.newRequest (this,BGHttpRequest.RequestType.IMAGE,Configs.HttpServerAvatarUrlUid+_uid,1);
		}
	}
	
	private void OnOkButtonClick()
	{
		if(_ret==0)
		{
			GameObject.Find("Socket").GetComponent<THSocketHandler>().sendBeFriend(_username);
		}
		// Closing goes through OnPress, which destroys whatever box insance points to.
		OnPress(true);
	}	
	
	private void OndestroyClick()
	{
		
		OnPress(true);
	}
	
	public static void newGameBeFriendMessageBox(int uid)
	{
		createGameBeFriendMessageBox();
		// The uid is set right after Instantiate. Unity calls Start later, before the object's
		// first update, so Start sees this value.
		insance._uid=uid;
	}
	
	public static void newGameBeFriendMessageBox(string username,int ret)
	{
		createGameBeFriendMessageBox();
		insance._username=username;
		insance._ret=ret;
	}
	
	
	
	/*关闭对话框*/
	private void OnPress (bool pres){	
		if(insance!=null)
		{
			Destroy(insance.gameObject);
			insance=null;
		}
	}
	
	/// <summary>
	/// A box already open is closed, so each request gets its own box and lookup. The prefab is
	/// loaded once and cached.
	/// </summary>
	private static GameBeFriendMessageBox createGameBeFriendMessageBox()
	{
		if(insance!=null)
		{
			insance.OnPress(true);
		}
		if(gameBeFriendMessageBox==null)
		{
			// The prefab is loaded once and kept in the static field for later boxes.
			gameBeFriendMessageBox=Resources.Load("GameBeFriendMessageBox") as GameObject;
		}
		
		insance=((GameObject)Instantiate(gameBeFriendMessageBox,new Vector3(0,0,-200),Quaternion.identity)).GetComponent<GameBeFriendMessageBox>();
		insance.name="GameBeFriendMessageBox";
		// Requires an object named "Panel". The local position is set after parenting so the box
		// sits at (0,0,-200) relative to it.
		insance.transform.parent=GameObject.Find("Panel").transform;
		insance.transform.localScale=new Vector3(1,1,1);
		insance.transform.localPosition=new Vector3(0,0,-200);
		
		return insance;
	}
}
