/*
 * Shows the player's profile panel. The binding pushes player fields (chips, stones, VIP, gender
 * and nickname) into labels through the setter properties. Start fetches round statistics and the
 * avatar over HTTP, and the replies fill in labels and card sprites. Buttons open the name and
 * gender panels, or start an avatar upload through an external call; a successful upload reloads
 * the avatar and passes the new texture to the other hall views that show it. Closing tweens the
 * panel flat and then destroys it, while Escape destroys it at once.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerBaseInfo : MonoBehaviour {
	public UILabel[] normalroom=new UILabel[3];
	public UILabel[] sngroom=new UILabel[2];

	public UISprite vip;
	public Transform headtexture;
	public UISprite sex;
	public UILabel playername;
	public UILabel chip;
	public UILabel stone;
	public UILabel ID;
	public UISprite mtt;
	public Transform sngShouPai;
	public Transform normShouPai;
	public UIEventListener closeButt;
	public UIEventListener changenameButt;
	public UIEventListener changePhoto;
	public UISprite waitSoon;
	public UIEventListener changeSexButt;

	public string Setnickname {
		set {
			// The nickname arrives URL-escaped, so it is unescaped before display.
			playername.text = WWW.UnEscapeURL(value);
		}
	}
	public long setChip {
		set {
			chip.text = NumberUtil.formatLongNumberLooksBeautiful(value.ToString(),3);
		}
	}
	public int setStone {
		set {
			stone.text = NumberUtil.formatAddDou(value.ToString());
		}
	}
	public int setVIP {
		set {
			// Any VIP level above zero shows the badge; zero or a negative value hides it.
			vip.gameObject.SetActive(value>0);
		}
	}
	public string setSex {
		set {
			// Only "f" and "m" change the sprite. Any other value keeps the previous sprite, which
			// MakePixelPerfect still resizes.
			if(value == "f") {
				sex.spriteName="nvxing";
			}else if(value == "m") {
				sex.spriteName="nanxing";
			}
			sex.MakePixelPerfect();
		}
	}
			// Use this for initialization
	void Awake () {
		closeButt.onClick += close;
		changenameButt.onClick+=changeName;
		changeSexButt.onClick+=changeSex;
		changePhoto.onClick+=changeHead;
		// The hash pairs each player field name with the name of a setter property here, so these
		// properties must keep their exact names for the binding to reach them.
		hs.framework.data.binding.Binding.bind(GardeVio.HallInfo.instance.player, this, DataUtil.Hash(
			"golds"  ,"setChip",
			"stones"  ,"setStone",
			"vip"  ,"setVIP",
			"gender"  ,"setSex",
			"nickname","Setnickname"
		));
	}

	void OnDestroy () {
		// Removes the handlers added in Awake, so the listeners stop calling into this destroyed
		// panel.
		closeButt.onClick -= close;
		changenameButt.onClick-=changeName;
		changeSexButt.onClick-=changeSex;
		changePhoto.onClick-=changeHead;
	}
	
	void Start () {
		HideChangeInfo();
		requireUserInfo();

		// This is the same large-avatar URL used after an upload; passing false shows the loaded
		// texture only in this panel.
		string headurl = Configs.HttpServerAvatarUrl+GardeVio.HallInfo.instance.player.username+"&type=large";
		requireUserTexture(headurl,false);
		// Every language other than "en_US" gets the second sprite.
		if (Localization.instance.currentLanguage == "en_US") {
			waitSoon.spriteName="comesoon_en";
		}else{
			waitSoon.spriteName="comesoon_tw";
		}
		waitSoon.MakePixelPerfect();
	}
	// 是否需要显示可修改的信息
	void HideChangeInfo(){
		Debuger.oLLog ("UserData.loginType---"+UserData.loginType.ToString());
		// Name, gender and avatar can be changed only for GardeVio and GUEST logins.
		if(UserData.loginType!=UserData.LoginType.GardeVio&&UserData.loginType!=UserData.LoginType.GUEST){
			changenameButt.gameObject.SetActive(false);
			changeSexButt.gameObject.SetActive(false);
			changePhoto.gameObject.SetActive(false);
		}
	}
	// 获取玩家的信息
	void requireUserInfo(){
		string url = Configs.UserInfo+"?type=username&username="+GardeVio.HallInfo.instance.player.username;
		Debuger.oLLogError ("userInfoUrl="+url);
		// Labels start at zero, so the panel still shows values if the request fails or returns
		// null.
		normalroom[0].text = Localization.instance.Get("player_rounds")+0;
		normalroom[1].text = Localization.instance.Get("player_Revenue")+0;
		normalroom[2].text = Localization.instance.Get("player_Trounds")+0;
		sngroom[0].text = Localization.instance.Get("player_history")+0;
		sngroom[1].text = Localization.instance.Get("player_ranks")+0;
		BGHttpRequest.simpleRequest(delegate(object data) {
			if(data==null)
				return;
			string userinfo = data.ToString();
			Debuger.oLLog("userInfo="+userinfo);
			Hashtable userinfoTable = JsonExt.hashtableFromJson(userinfo);
			ID.text="ID: "+ Convert.ToString(userinfoTable["uid"]);
			normalroom[0].text = Localization.instance.Get("player_rounds")+Convert.ToString(userinfoTable["today_rounds"]);
			normalroom[1].text = Localization.instance.Get("player_Revenue")+Convert.ToString(userinfoTable["today_changes"]);
			normalroom[2].text = Localization.instance.Get("player_Trounds")+Convert.ToString(userinfoTable["rounds"]);
			sngroom[0].text = Localization.instance.Get("player_history")+Convert.ToString(userinfoTable["sngnum"]);
			// The rank count is the sum of sng1num and sng2num; for example, 2 and 5 show 7.
			sngroom[1].text = Localization.instance.Get("player_ranks")+(Convert.ToInt32(userinfoTable["sng1num"])+Convert.ToInt32(userinfoTable["sng2num"])).ToString();
			string normalshoupai=Convert.ToString(userinfoTable["maxcs"]);
			string sngshoupai=Convert.ToString(userinfoTable["sngmaxcs"]);
			// An empty maxcs shows every child card as poker_bg. Otherwise the comma-separated
			// value is split, and child i gets "gt_" plus entry i.
			if(string.IsNullOrEmpty(normalshoupai)) {
				for(int i=0;i<normShouPai.childCount;i++) {
					normShouPai.GetChild(i).GetComponent<UISprite>().spriteName="poker_bg";
				}
			}else{
				string[] showhandNameArray = normalshoupai.Split(',');
				for(int i=0;i<normShouPai.childCount;i++) {
						normShouPai.GetChild(i).GetComponent<UISprite>().spriteName="gt_"+showhandNameArray[i];
				}
			}
			if(string.IsNullOrEmpty(sngshoupai)) {
				for(int i=0;i<sngShouPai.childCount;i++) {
					sngShouPai.GetChild(i).GetComponent<UISprite>().spriteName="poker_bg";
				}
			}else{
				string[] showhandNameArray = sngshoupai.Split(',');
				for(int i=0;i<sngShouPai.childCount;i++) {
					sngShouPai.GetChild(i).GetComponent<UISprite>().spriteName="gt_"+showhandNameArray[i];
				}
			}

		},BGHttpRequest.RequestType.TEXT,url);
	}
	void close (GameObject obj){
		Vector3 v3 =  new Vector3( 1f,0.001f,1f);
		// Scales y toward almost zero over 0.1 seconds, the reverse of the opening tween, and
		// destroys the panel only when the tween finishes.
		TweenScale.Begin(this.gameObject,0.1f,v3 ).onFinished=(a)=>{
			Destroy(this.gameObject);
		};
	}
	void changeName (GameObject obj){
		GameObject modalBox = FPanelHelper.loadSource("FP_ChangeName",transform.parent);
	}
	void changeSex (GameObject obj){
		GameObject modalBox = FPanelHelper.loadSource("FP_ChangeSex",transform.parent);
	}
	void requireUserTexture(string url,bool isChange){
		Debuger.oLLog("requireUserTexture---"+url);
		BGHttpRequest.simpleRequest(delegate(object data) {
			if(data==null)
				return;
			// The avatar goes under the HeadInfo child, copying the position and scale of
			// headtexture; when isChange is true the texture is also pushed to the other views.
			Transform parent = transform.FindChild("HeadInfo");
			UITexture _texture = CloneTexture(parent,headtexture.localPosition,headtexture.localScale);
			Texture2D _photoTexture2d = data as Texture2D;
			_texture.mainTexture = _photoTexture2d;
			if(isChange){
				RefashHallAllPhoto(_photoTexture2d);
			}
		},BGHttpRequest.RequestType.IMAGE,url);
	}
	// 修改头像后，更改其它所有界面的头像
	void RefashHallAllPhoto(Texture2D texture){
		// Each view is updated only if its instance exists, so views that are not open are
		// skipped.
		if(PlayerInfocontrol.onlyOne){
			PlayerInfocontrol.onlyOne.HeadPhoto = texture;
		}
		if(HallRoomListManager.manager && HallRoomListManager.manager.selfInfo){
			HallRoomListManager.manager.selfInfo.HeadPhoto = texture; 
		}
		if(HallRoomSngListManager.manager && HallRoomSngListManager.manager.selfInfo){
			HallRoomSngListManager.manager.selfInfo.HeadPhoto = texture; 
		}
		if(FP_ShopManger.Instance && FP_ShopManger.Instance.selfInfo){
			FP_ShopManger.Instance.selfInfo.HeadPhoto = texture;
		}
	}
	void changeHead (GameObject obj){
		// The upload runs through external call 5, and whenUploadPicFinish receives its JSON
		// result. The payload carries the session key both as a field and inside the upload URL.
		ExternalInterface.callExtern(5,whenUploadPicFinish,Json.jsonEncode(DataUtil.Hash(
			"sessionKey",UserData.sessionKey,
			"uploadurl",Configs.HttpServerUrl+"/mobile/rest.php?ac=uploadavatar&sessionKey="+UserData.sessionKey
			)));
	}
	void whenUploadPicFinish(string data){
		Debuger.oLLog("whenUploadPicFinish---"+data);
		Hashtable resultObj = JsonExt.hashtableFromJson(data);
		// A reply that fails to parse or has no status is ignored. Status "0" reloads the avatar
		// with isChange true. "-1" and every other status show the failure alert, "-1" with no
		// target object and the others with this panel.
		if(resultObj!=null&&resultObj.ContainsKey("status")){
			string status = resultObj["status"].ToString();
			if(status=="-1"){
				FPAlert.show(null, "success", FPAlert.AlertStyle.Message,Localization.Localize("upload_photo_fail"));
			}else if(status=="0"){
				string photoUrl = Configs.HttpServerAvatarUrl+GardeVio.HallInfo.instance.player.username+"&type=large";
				Debuger.oLLog("changePhotoUrl----"+photoUrl);
				requireUserTexture(photoUrl,true);
			}else{
				FPAlert.show(this.gameObject, "success", FPAlert.AlertStyle.Message,Localization.Localize("upload_photo_fail"));
			}
		}
	}
	UITexture CloneTexture(Transform parent,Vector3 pos,Vector3 scale){                               
		// Destroy is deferred to the end of the frame, so the old Texture child still exists
		// briefly beside the new widget.
		if(parent.FindChild("Texture")){
			Destroy(parent.FindChild("Texture").gameObject);
		}
		// The widget is created on this object and then reparented; x and y come from pos, while z
		// is forced to -2.
		UITexture _texture = NGUITools.AddWidget<UITexture>(this.gameObject);
		_texture.transform.parent = parent;
		_texture.transform.localScale = scale;
		_texture.transform.localPosition = new Vector3 (pos.x,pos.y,-2);  
		return _texture;
	}

	void Update(){
		// Escape skips the close tween and destroys the panel immediately.
		if(Input.GetKeyUp(KeyCode.Escape)){
			Destroy(this.gameObject);
		}
	}
}
