/*
 * Drives the hall's player header. The binding pushes player fields and the unread mail count into
 * setter properties that update labels, sprites and the VIP badge. Awake wires the header buttons
 * to open the profile, shop, activity page, mail, friends and settings panels. Start loads the
 * avatar, rearranges buttons when Configs.is_ver is 0, and requests the mail count. That reply
 * arrives through the BGIRequestResult interface and is written back into the hall data that feeds
 * setmailnum. The static onlyOne lets other views reach this instance, for example to replace
 * HeadPhoto after an avatar upload.
 */
using UnityEngine;
using System.Collections;
public class PlayerInfocontrol : MonoBehaviour,BGIRequestResult {
    /// <summary>
    /// Awake sets this to the latest instance; other components null-check it before use.
    /// </summary>
    public static PlayerInfocontrol onlyOne;
	/// <summary>
	/// These are the positions for mail and friends when the rank button is hidden, so the two
	/// buttons fill the freed slots.
	/// </summary>
	public static Vector3[] pos = {new Vector3(-278,40,0),new Vector3(-134,40,0)};
	public UILabel  chipNum ; 
	public UILabel  userStones ;
	private float nowEXP ; 
	private long  nowGold ;
	private int playerLevel=0 ;  
	public UILabel playerLevelLabel; 
	public UISysFontLabel playerNameLabel ;	
	private float totalEXP ;
	public UISprite emailNumBack;
	public UILabel mailNum;
	public UISprite vipSprite;
	public GameObject hengtiaoSprite; //vip 光特效显示和隐藏
	public GameObject loaddsprite;//等级提示图片
    private bool  isShowJifen = true;//是否显示积分 
    public FPBitmap avatar;
    public GameObject playerHead;
	// 商店按钮
	public GameObject shop;
	
	// 活动按钮
	public GameObject activity;
	
	// 邮箱按钮	
	public GameObject mail;
	
	// 朋友按钮
	public GameObject friends;
	
	// 排行榜按钮
	public GameObject rankButton;
	
	// 设置按钮
	public GameObject setup;
	
	private Texture2D headPhoto;
    void BGIRequestResult.requestSuccessed(string responeStr,int requestTag){
        Hashtable resultObject = JsonExt.hashtableFromJson(responeStr);
        Debuger.oLLog(responeStr);
        if(resultObject==null){//解析失败
            return;
        }
        // The unread count sits in the nested mailnum table. Writing it to HallInfo.mailnum lets
        // the binding call setmailnum.
        resultObject = (Hashtable) resultObject["mailnum"];
        if(resultObject.ContainsKey("unread")){
            GardeVio.HallInfo.instance.mailnum = int.Parse(resultObject["unread"].ToString());
        }
    }
    void BGIRequestResult.requestSuccessedTexture(Texture texture,int requestTag){
    }
    void BGIRequestResult.requestFail(int requestTag){
    }
	
	public Texture2D HeadPhoto{
		get{
			return headPhoto;
		}
		// Replaces the avatar: any UserInfo/Texture child is destroyed, then a new UITexture is
		// made under UserInfo at playerHead's position and scale, with z set to -2.
		set{
			headPhoto = value;
			if(transform.FindChild("UserInfo/Texture")){
				Destroy(transform.FindChild("UserInfo/Texture").gameObject);
			}
			Transform parent = transform.FindChild("UserInfo");
			Vector3 headPos = playerHead.transform.localPosition;
			Vector3 scale = playerHead.transform.localScale;
			UITexture _texture = CloneTexture(parent,headPos,scale);
			_texture.mainTexture = value;
			Debuger.oLLog("______________1__success_");
		}
	}
	// Use this for initialization
	void Awake () {
        onlyOne = this;
		// The names on the right must match the setter properties below; OnDestroy unbinds both
		// sources.
		hs.framework.data.binding.Binding.bind(GardeVio.HallInfo.instance.player, this, DataUtil.Hash(
			"nickname",  "setNickname",
			"golds" , "setChip",
			"vip", "setvip" ,
			"rounds" , "setrounds" , 
			"score" , "setscore",
			"stones"  ,"setStone"
		));
		hs.framework.data.binding.Binding.bind(GardeVio.HallInfo.instance, this, DataUtil.Hash(
			"mailnum", "setmailnum"
		));
		
		// Assigning onClick replaces any handler already on these objects instead of adding to it.
		UIEventListener.Get(playerHead).onClick = playerClick;
		UIEventListener.Get (shop).onClick   = shopClick;
		UIEventListener.Get (activity).onClick = actClick;
		UIEventListener.Get (mail).onClick = mailClick;
		UIEventListener.Get (friends).onClick = friendClick;
		UIEventListener.Get (setup).onClick = setupClick;
	}
	void Start(){
		avatar.imageUrl = Configs.HttpServerAvatarUrl+GardeVio.HallInfo.instance.player.username+"&type=large";
		Debuger.oLLog("头像地址-->"+Configs.HttpServerAvatarUrl+GardeVio.HallInfo.instance.player.username+"&type=large");
		Debuger.oLLog("rankButton-->"+rankButton.transform.localPosition);
		Debuger.oLLog("mail-->"+mail.transform.localPosition);
		Debuger.oLLog("friends-->"+friends.transform.localPosition);
		// When is_ver is 0, the rank button is hidden and mail and friends move to pos[0] and
		// pos[1].
		if(Configs.is_ver==0){
			rankButton.SetActive(false);
			mail.transform.localPosition = pos[0];
			friends.transform.localPosition = pos[1];
		}
		EmailChecker();
	}
    private void playerClick(GameObject go){
        // Opens the profile panel two levels up the hierarchy, in front at z -100. It starts flat
        // on y and tweens to full size in 0.1 seconds.
        GameObject BaseInfo = (GameObject) Instantiate(Resources.Load("PlayerBaseInfo"));
        BaseInfo.transform.parent = transform.parent.parent;
        BaseInfo.transform.localPosition = new Vector3(0,0,-100);
        float a =0.0001f;
        BaseInfo.transform.localScale = new Vector3(1f,a,1f);
        TweenScale.Begin(BaseInfo,0.1f,Vector3.one);
    }
	private void mailClick(GameObject go){
		// User data is reloaded before the mail panel opens.
		Global.reloadUserInfo();
		FPanelHelper.createNewPanel("Email",FPanelHelper.MoveType.SubAdd);
	}
	private void actClick(GameObject go){
		AppCenter.show(Configs.HttpServerUrl+"/mobile/html5/index.php?sk="+UserData.sessionKey,0);
	}
    /// <summary>
    /// go defaults to null so this can run without a click.
    /// </summary>
    private void shopClick(GameObject go=null){
        FPanelHelper shop = FPanelHelper.createNewPanel("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
		shop.GetComponent<FP_ShopManger>().showCurrentPanel(0);
    }
    private void friendClick(GameObject go){
        FPanelHelper.createNewPanel("FriendPrefab",FPanelHelper.MoveType.SubAdd);
        // Friends are refreshed only when the friend panel has already been initialised and its
        // instance exists.
        if(FriendAndMemberPanel.friendInit&&FriendAndMemberPanel.onlyone!=null){
            FriendAndMemberPanel.onlyone.toRefreshFriend();
        }
    }
    private void setupClick(GameObject go){
        FPanelHelper.createNewPanel("Setting/SettingPrefab",FPanelHelper.MoveType.SubAdd);
    }
	

	
	public string setNickname{
		set{
			Debuger.oLLog("Configs.is_ver=======>"+Configs.is_ver+",,,"+value);
			Debuger.oLLog("setNicknamesetNickname=======>"+PlayerPrefs.HasKey("FullName"));
			// When is_ver is 0, the bound nickname is ignored and a persisted name is shown
			// instead. On the first call, Next(1,10000) gives 1 to 9999, so the stored name is
			// 10001 to 19999; later calls reuse it.
			if(Configs.is_ver==0){ 
				if(PlayerPrefs.HasKey("FullName")){
					playerNameLabel.Text = PlayerPrefs.GetString("FullName");
				}else{
					System.Random r = new System.Random();
					int rand = r.Next(1,10000);
					string username =(10000+rand).ToString();
					PlayerPrefs.SetString("FullName",username);//向用户展示用的名字
					playerNameLabel.Text = PlayerPrefs.GetString("FullName");
				}
			}else{
				playerNameLabel.Text = value;
			}
		}
	}

	
	// 积分修改了会触发
	public long setscore{
		set{
            // setrounds sets isShowJifen, so the score display depends on the last rounds value. A
            // score that arrives before any rounds value uses the default, true.
            if(!isShowJifen){
                playerLevelLabel.text = Localization.Localize("tianti1")+":"+Localization.Localize("tiantijifen0");
                loaddsprite.GetComponent<UISprite>().spriteName = "Ladder_LV_Small_0";
                loaddsprite.GetComponent<UISprite>().MakePixelPerfect();
            }else{
                long level = UserData.Ladder.GetLevelByScore(value);
                loaddsprite.GetComponent<UISprite>().spriteName = "Ladder_LV_Small_"+level;
                // For level 3 and score 1200, the label ends with ":  Lv.3  [FFCC00]1200[-]"; the
                // brackets are NGUI colour markup around the score.
                playerLevelLabel.text = Localization.Localize("tianti1")+":  Lv."+level+"  [FFCC00]" + value+"[-]";
                loaddsprite.GetComponent<UISprite>().MakePixelPerfect();
            }
      
		}
	}
	
	// 打牌盘数修改了会触发
	public int setrounds{
		set{
            // Rounds below LadderFirstInitRounds show level 0 and block the score display.
            // Reaching the threshold does not redraw the score; that waits for the next score
            // value.
            if(value < UserData.Ladder.LadderFirstInitRounds){
                playerLevelLabel.text = Localization.Localize("tianti1")+":"+Localization.Localize("tiantijifen0");
                loaddsprite.GetComponent<UISprite>().spriteName = "Ladder_LV_Small_0";
                loaddsprite.GetComponent<UISprite>().MakePixelPerfect();
                isShowJifen = false;
            }else{
                isShowJifen = true;
            }
		}
	}

	public int setmailnum{
		set{
			Debuger.oLLog("______playerInfocontrol:"+value);
			// A zero or negative count blanks the label with a space and makes the badge
			// transparent.
			if(value>0){
				mailNum.text = value.ToString();
				emailNumBack.alpha = 1;
			}else{
				mailNum.text = " ";
				emailNumBack.alpha = 0;
			}
		}
	}
	
	// 邮件数目修改值
	public void EmailChecker(){
		string url = Configs.HttpServerUrl+"/main/mail.php?ac=mailnum&sk="+UserData.sessionKey;
		Debuger.oLLog(url);     

		// This component is passed as the receiver, so the reply reaches requestSuccessed, which
		// does not read requestTag.
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT,url, 1, 20.0f, false, false);
	}   
    private void toSelNotice(){
        string url = Configs.HttpServerUrl+"/main/gamenotice.php?ac=isnew&sk=" + UserData.sessionKey;//查询通知和好友信息的url
        Debuger.oLLog("_______#:"+url);
        BGHttpRequest.simpleRequest(selFriendCallBack, BGHttpRequest.RequestType.TEXT,url);
    }
    /// <summary>
    /// 获取好友信息的回调
    /// </summary>
    private void selFriendCallBack(object obj){
        if(obj==null){
            return;
        }
        Debuger.oLLog("___________*:"+obj.ToString());
        Hashtable datahashtable = JsonExt.hashtableFromJson ( obj.ToString ());
        // Only replies with a friends key are handled, and notice is read from the same reply.
        // mailnum is optional and adds its unread count.
        if(datahashtable.ContainsKey("friends")){
            int friends = int.Parse( datahashtable["friends"].ToString());
            int notice = int.Parse( datahashtable["notice"].ToString());
            int mail  = 0;
            if(datahashtable.ContainsKey("mailnum")){
                Hashtable resultObject =(Hashtable) datahashtable["mailnum"];
                mail = int.Parse(resultObject["unread"].ToString());
            }
            ReadEmailList.friendNotice[0]=friends;
            ReadEmailList.friendNotice[1]=notice;
            Debuger.oLLog("________friends:"+friends+"___notice:"+notice);

            // The badge total is friends plus notice plus mail, and it is set only when one of
            // them is positive, so an all-zero reply leaves the previous badge.
            if(friends>0||notice>0||mail>0){
                setmailnum = friends+notice+mail;
            }
            ReadEmailList.read_Email.toShowNew();
        }  
    }
	public long setChip{
		set{
			string showText = NumberUtil.formatAddDou(value.ToString());
			long v = value;
			chipNum.text  = showText;
			// nowGold is 0 until the first value arrives, so the first assignment never alerts.
			// After that, a change to below 500 shows the low-chips notice, and a change to
			// exactly 0 also records GoldsToZero. For example, 800 to 300 alerts, but 300 to 300
			// does not.
			if(v != nowGold && nowGold != 0){
				if(v == 0) 
					CyradorStat.setPoint("GoldsToZero");
				if(v < 500){
					FPAlert.show(this.gameObject, "shopClick", FPAlert.AlertStyle.Message, Localization.Localize("nomoneyNotice"), false, true, string.Empty, string.Empty);
				}
			}
			nowGold = v;
		}
	}
	
	// 宝石值
	public int setStone{
		set{
			string showText = NumberUtil.formatAddDou(value.ToString());
			userStones.text  = showText;
		}
	}

	// VIP等级
	public int setvip{
		set{
			// Only 0 hides the badge; any other value, negative included, shows it.
			if(value == 0){    
				vipSprite.enabled = false;
			}else{
				vipSprite.enabled = true;
			}  
		}
	}
	
	/// <summary>
	/// Returns 200*n*(n+1)*(2n+4)/6, where n is one less than the level, and 0 for level 1 or
	/// below. Level 2 gives 200*1*2*6/6 = 400, and level 3 gives 200*2*3*8/6 = 1600.
	/// </summary>
	public int getexp(int nlevel){
		int exp  = 0;
		nlevel--;
		if(nlevel>0){
			exp = 200 * nlevel*(nlevel+1)*(2*nlevel+4)/6;
		}
		return exp;
	}
	
	void OnDestroy () {
		hs.framework.data.binding.Binding.unbind(GardeVio.HallInfo.instance.player, this);
		hs.framework.data.binding.Binding.unbind(GardeVio.HallInfo.instance ,this );
	}
	/// <summary>
	/// Deletes any Texture child of parent, then adds a UITexture on this object, reparents it
	/// under parent, and sets its scale and position with z at -2.
	/// </summary>
	UITexture CloneTexture(Transform parent,Vector3 pos,Vector3 scale){                               
		if(parent.FindChild("Texture")){
			Destroy(parent.FindChild("Texture").gameObject);
		}
		UITexture _texture = NGUITools.AddWidget<UITexture>(this.gameObject);
		_texture.transform.parent = parent;
		_texture.transform.localScale = scale;
		_texture.transform.localPosition = new Vector3 (pos.x,pos.y,-2);  
		return _texture;
	}
}
