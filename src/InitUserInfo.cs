/*
 * Player profile panel: fills in id, VIP mark, avatar and signature once in Start, and binds the
 * player's nickname, golds, gender, rounds and score one way to setter properties that update
 * labels and ladder sprites whenever that data changes. OnDestroy removes the binding. Avatar,
 * name, sex and signature edits open other panels or an external upload call, and avatar, name and
 * sex are blocked for Facebook and QQ logins. The ladder display depends on both rounds and score:
 * under LadderFirstInitRounds rounds it shows placeholders and level 0.
 */
using System;
using UnityEngine;
using GardeVio;
using System.Collections;

using hs.framework.data;
using hs.framework.data.binding;


//玩家个人信息
public class InitUserInfo : MonoBehaviour
{

	public GameObject marksprite;
	public GameObject markback;
	public static InitUserInfo onlyOne;
	public UIAtlas _atlas;
	public UILabel personname;
	public UILabel golds;
	public GameObject sex_sprite;
	public UIAtlas _uiatlas;
	public UILabel idnums;
	public UISprite vipSgin;
	public UILabel lvlabel;
	public FPBitmap DefaultProfile;
	public GameObject sliderObjt;
	public GameObject vipHelpBtn;
	public UILabel LadderScore;
	public UIButton changeSexBtn;
	public UIButton changeNameBtn;

	public UISysFontLabel signatureValue;


	private int valuestep;
	private int allLevel;
	private bool isSelf = false;
	private string sexSpriteName;
	private bool isShowSprite = false;
	
	void OnDestroy()
	{
		Binding.unbind (HallInfo.instance.player, this);

	}

	
	void Start () {
		onlyOne = this;
		vipHelpBtn.SetActive (false);
		// The help button is hidden, but its handler still opens the VIP info panel if it is shown
		// later.
		UIEventListener.Get (vipHelpBtn).onClick = delegate(GameObject go) {
			FPanelHelper.createNewPanel("vip/VipInfoPanel", FPanelHelper.MoveType.SubAdd);
		};

		UIEventListener.Get (DefaultProfile.gameObject).onClick = changeHead;
		// The avatar URL is the avatar server base plus the username and a large size flag.
		DefaultProfile.imageUrl = Configs.HttpServerAvatarUrl + GardeVio.HallInfo.instance.player.username + "&type=large";

		// Keys are player fields and values are the setter properties below; each change in the
		// player pushes into the matching setter.
		Binding.bind(HallInfo.instance.player, this, DataUtil.Hash(
			"nickname", "nickname",
			"golds", "goldstr",
			"gender", "setSex",
			"rounds", "setrounds",
			"score","setscore"),
		             BindingMode.ONE_WAY);
		
		idnums.text = GardeVio.HallInfo.instance.player.uid.ToString();
		if(GardeVio.HallInfo.instance.player.vip>0){
			vipSgin.spriteName = "vip";
		}else{
			vipSgin.spriteName = "novip";
		}
		if (UserData.loginType == UserData.LoginType.FACEBOOK  || UserData.loginType == UserData.LoginType.QQ)
        {
            Debuger.oLLog("UserData.loginType" + UserData.loginType);
            changeSexBtn.gameObject.SetActive(false);
            changeNameBtn.gameObject.SetActive(false);
        }
        // An empty signature shows a localized placeholder.
        if (GardeVio.HallInfo.instance.player.sign.Equals(string.Empty)) {
			signatureValue.Text = Localization.instance.Get("signatureEmpty");
		} else {
			signatureValue.Text = (string)GardeVio.HallInfo.instance.player.sign;
		}
	}
	
	public string signature {
		set { signatureValue.Text = value; }
	}
	
	public string nickname {
		set { personname.text = value; }
	}
	
	public int setrounds {
		set { 
			// Until the ladder's placement rounds are played, the rank is hidden and the slider
			// and badge show level 0.
			if(value < UserData.Ladder.LadderFirstInitRounds){
				lvlabel.text = "--";
				LadderScore.text = "---";
				int level = 0;
				// Fill is half the level's base score over its level-up score, plus 0.25; base 0
				// shows a quarter bar, and base 100 over level-up 200 gives 0.5.
				sliderObjt.GetComponent<UISprite> ().fillAmount = UserData.Ladder.GetLevelBaseScore(level)  / 2f / UserData.Ladder.GetLevelUpScore(level) + 0.25f;
				marksprite.GetComponent<UISprite>().atlas = _atlas;
				marksprite.GetComponent<UISprite>().spriteName = "Ladder_LV_Big_"+0;
				marksprite.GetComponent<UISprite>().MakePixelPerfect();
				isShowSprite = false;
			}else{
				isShowSprite = true;
			}
		}
	}
	
	public string setSex { 
		set {

			if (sex_sprite != null) {
				sex_sprite.GetComponent<UISprite> ().atlas = _uiatlas;
				

				// Values other than f and m keep the previous sprite name, which is null before
				// the first match.
				switch (value) {
				case "f":
					sexSpriteName="nv";
						break;
				case "m":
					sexSpriteName="nan";
						break;
				}
				sex_sprite.GetComponent<UISprite> ().spriteName = sexSpriteName;
				sex_sprite.GetComponent<UISprite> ().MakePixelPerfect ();
			}
				

		}
	}
	
	public long setscore{
		set{
			marksprite.GetComponent<UISprite>().atlas = _atlas;
			markback.GetComponent<UISprite> ().atlas = _atlas;
			// Level comes from the score, but is forced to 0 below the placement round count,
			// matching setrounds.
			long levetemp = UserData.Ladder.GetLevelByScore(value);
			LadderScore.text = value.ToString();
			lvlabel.text = levetemp.ToString();
			if(GardeVio.HallInfo.instance.player.rounds < UserData.Ladder.LadderFirstInitRounds){
				levetemp = 0;
				lvlabel.text = "--";
				LadderScore.text = "---";
			}
			// The long level goes through its string form to become the int the ladder lookups
			// take.
			sliderObjt.GetComponent<UISprite> ().fillAmount = UserData.Ladder.GetLevelBaseScore(int.Parse (levetemp.ToString ()))  / 2f / UserData.Ladder.GetLevelUpScore(int.Parse(levetemp.ToString())) + 0.25f;
			// Levels 7 and above get the gold badge frame; 6 and below the normal one.
			if(levetemp>6){
				markback.GetComponent<UISprite>().spriteName = "Ladder_Info_V_Gold";
			}else{
				markback.GetComponent<UISprite>().spriteName = "Ladder_Info_V_Normal";
			}
			// The badge sprite name ends in the level; level 3 uses Ladder_LV_Big_3.
			marksprite.GetComponent<UISprite>().spriteName = "Ladder_LV_Big_"+levetemp;
			marksprite.GetComponent<UISprite>().MakePixelPerfect();
		}
	}

    public void LadderSortClick()
    {
    }
	
	
	public long goldstr
	{
		set{
			golds.text = NumberUtil.formatLongNumber(value.ToString(), 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void changeHead(GameObject go){
		// Facebook and QQ avatars cannot be changed here, matching the hidden name and sex
		// buttons.
		if (UserData.loginType == UserData.LoginType.FACEBOOK  || UserData.loginType == UserData.LoginType.QQ) {
			return;
		}
		// External call 5 starts the photo upload with the session key and upload URL as JSON;
		// whenUploadPicFinish receives the JSON result.
		ExternalInterface.callExtern(5, new ExternalInterfaceCallback(whenUploadPicFinish), Json.jsonEncode(DataUtil.Hash(
				"sessionKey", UserData.sessionKey,
				"uploadurl", Configs.HttpServerUrl + "/mobile/rest.php?ac=uploadavatar&sessionKey="+UserData.sessionKey)));
		Debuger.oLLog("_________@:"+Configs.HttpServerUrl + "/mobile/rest.php?ac=uploadavatar");
	}

	void whenUploadPicFinish(string data)
	{
		Hashtable ret = JsonExt.hashtableFromJson(data);
		
		// Null or status-less replies are dropped without a message.
		if (ret != null)
		{
			if (ret.ContainsKey("status"))
			{
				// Only status 0 counts as success; -1 and any other status show the upload
				// failure.
				string status = ret["status"].ToString();
				if (status == "-1")
				{
					FPAlert.show(null,"success",FPAlert.AlertStyle.Message,Localization.Localize("upload_photo_fail"),true,true,string.Empty,string.Empty);
				}
				else if (status == "0")
				{
					// isReplace with the same URL reloads this avatar; the hall's PlayerHead
					// object is refreshed as well.
					DefaultProfile.isReplace = true;
					DefaultProfile.imageUrl = Configs.HttpServerAvatarUrl + GardeVio.HallInfo.instance.player.username + "&type=large";
                    GameObject.Find("PlayerHead").GetComponent<FPBitmap>().replaceImage();
				}
				else
				{
					FPAlert.show(this.gameObject,"success",FPAlert.AlertStyle.Message,Localization.Localize("upload_photo_fail"),true,true,string.Empty,string.Empty);
				}
			}
		}
		
	}


	void ChangeSignature()
	{
		// Edit panels open under the anchor's parent rather than under this panel.
		GameObject obj = FPanelHelper.loadSource("WealthRank/FP_ChangeSignature",FPanelHelper.mAnchor.parent);
	}


	void changeName(){
        if (UserData.loginType == UserData.LoginType.FACEBOOK || UserData.loginType == UserData.LoginType.QQ) {
			return;
		}
		GameObject obj = FPanelHelper.loadSource("FP_ChangeName",FPanelHelper.mAnchor.parent);
	}
	
	void showAchievement(){
		GameObject obj = FPanelHelper.loadSource("Task/TaskPrefab",this.transform);
	}
	
	void changeSex(){
		if (UserData.loginType == UserData.LoginType.FACEBOOK  || UserData.loginType == UserData.LoginType.QQ) {
			return;
		}
		GameObject obj = FPanelHelper.loadSource("FP_ChangeSex",FPanelHelper.mAnchor.parent);
	}

	void Awake(){

		// Baidu logins hide the workdobj child when it exists.
		if(UserData.loginType == UserData.LoginType.BAIDU){
			GameObject workdobj = BGTools.FindChild(this.gameObject,"workdobj");
			if(workdobj != null){
				workdobj.SetActive (false);
			}
		}

			// Passes the username to the UserTableInfo on the same object, which must be present.
			this.GetComponent<UserTableInfo>().tableUsername = HallInfo.instance.player.username;
	}
}
