/*
 * Fills one ladder or rank row from a Player and handles the row's buttons. Setting the player
 * property stores the data, hides the add-friend button for known friends and the play button for
 * players missing from onlinePlayerTable, then calls showInfo to write the labels. Awake wires the
 * three buttons. The add-friend click sends two requests, and only the second reply is handled, by
 * addFriendBack, which adds the new friend to HallInfo and refreshes the friend list panel if one
 * exists. The avatar is loaded on the first showMoreInfo click.
 */
using UnityEngine;
using System.Collections;
using GardeVio;


/// <summary>
/// 梯子中item管理类
/// </summary>
public class LadderItemManager : MonoBehaviour, BGIRequestResult {

	public Player thisplayer; //封装的数据类
	public UISysFontLabel NickName; //区别显示系统font和美工添加字体动态修改信捷字体问题
	public UILabel SortNum;//排位
	public UILabel LadderScore;//的到的分数
	public UILabel WinRound; //赢局数
	public UILabel LostRound; //输局数
	public UILabel LadderLevel; //等级显示值
	public UILabel golds;//筹码
	public UILabel Tround; //锦标赛赢得局数
	public UILabel Tdelt;//锦标赛分数
	public UILabel channel;//频道显示
	public UISprite up;//排名上升还是下降
	public UISprite LadderLevelSprite;//背景等级图片
	public GameObject head;//头像
	public GameObject GoPlayBtn;//一起玩
	public GameObject AddfriendBtn;//加为好友
	public GameObject showMoreInfo;//显示隐藏信息

	public UILabel SignatureValue;//个性签名

	/// <summary>
	/// RankData sets this before assigning the player, because showInfo reads it to hide the
	/// tournament columns.
	/// </summary>
	public bool isRank;//是否为排行榜的参数

	public UILabel DayHandLabel; //记录标题

	public UILabel TWinLabel; //记录标题


	void BGIRequestResult.requestSuccessed(string responeStr,int requestTag)
	{
		Debuger.oLLog (responeStr);
		Hashtable result = JsonExt.hashtableFromJson (responeStr);
		int state = int.Parse(result["state"].ToString());
		// State 0 means the friend was added; any other value shows the failure label.
		if (state == 0) {
			// 增加成功
			FPAlert.showLabel(gameObject, "addfriendSuccess", FPAlert.AlertStyle.Message, "success");
		} else {
			// 增加失败
			FPAlert.showLabel(gameObject, "failure", FPAlert.AlertStyle.Message, "failure");
		}
	}
	
	public void requestFail (int requestTag)
	{
		Debuger.oLLog ("_____________________________"+requestTag);
		
	}
	
	public void requestSuccessedTexture(Texture texure, int requestTag)
	{
	}

	// Use this for initialization
	void Awake () {
		UIEventListener.Get(GoPlayBtn).onClick = GotoPlay;
		UIEventListener.Get(AddfriendBtn).onClick = Addfriend;
		UIEventListener.Get(showMoreInfo).onClick = showHead;
	}

	public GardeVio.Player player
	{
		get
		{
			return thisplayer;
		}
		set{
			thisplayer = value;
			// Friends are looked up by username, while online players are looked up by uid.
			if(HallInfo.instance.GetFriend(thisplayer.username) != null)
			{
				AddfriendBtn.SetActive(false);
			}
			if(!HallInfo.instance.onlinePlayerTable.ContainsKey(thisplayer.uid))
			{
				GoPlayBtn.SetActive(false);
				channel.text = "offline";
			}
			showInfo();
		}
	}

	private void GotoPlay(GameObject bt)
	{
		Debuger.oLLogError ("------->一起玩游戏");
	}
	/// <summary>
	/// 增加好友通信逻辑
	/// </summary>
	/// <param name="bt">Bt.</param>
	private void Addfriend(GameObject bt)
	{
		string subUrl = Configs.HttpServerUrl+"/main/purpose.php?ac=addfriend&toid="+thisplayer.uid+"&sessionKey="+UserData.sessionKey;
			// This first request has no callback, so its reply is discarded; only the friendlist
			// request below reports back.
			BGHttpRequest.simpleRequest (null, BGHttpRequest.RequestType.TEXT, subUrl, false, false);
		string url = Configs.HttpServerUrl+"/main/friendlist.php?ac=addfriend&toid="+thisplayer.uid+"&sessionKey="+UserData.sessionKey;
		BGHttpRequest.simpleRequest (new HttpRequestCallBack(addFriendBack), BGHttpRequest.RequestType.TEXT, url, false, false);
	}

	/// <summary>
	/// 添加好友回调接口
	/// </summary>
	/// <param name="obj">Object.</param>
	private void addFriendBack(object obj){
		Hashtable result = JsonExt.hashtableFromJson (obj.ToString ());
		int state = int.Parse(result["state"].ToString());
		// Any state other than -1 counts as success, for example 0 or 1.
		if (state != -1) {
			FPAlert.showLabel(gameObject, "addfriendSuccess", FPAlert.AlertStyle.Message, Localization.instance.Get("beFriendResult0"));
			// The friend is stored only when the reply includes user. The nickname and gender are
			// copied over after fromObject.
			if(result.ContainsKey("user")){
				Hashtable user = result["user"]as Hashtable;
				FPMyFriend friend = new FPMyFriend();
				friend.fromObject (user);
				//添加进入玩家的信息
				string nickName = user["nickname"].ToString ();
				friend.sex = user["gender"].ToString ();
				friend.name = nickName;
				HallInfo.instance.AddFriend(friend);
				// onlyone is null when no friend panel is open, and then the refresh is skipped.
				if (FriendAndMemberPanel.onlyone != null)//刷新好友列表
				{
					FriendAndMemberPanel.onlyone.processList();
				}
			}
		} else {
			// 增加失败
			FPAlert.showLabel(gameObject, "failure", FPAlert.AlertStyle.Message, Localization.instance.Get("addFriendFailure"));
		}
	}

	private void addfriendSuccess()
	{
		AddfriendBtn.SetActive(false);
	}

	private void showInfo()
	{
		//设置姓名
		NickName.Text = thisplayer.nickname;
		SortNum.text = thisplayer.rank.ToString();
		// SignatureValue is optional on the prefab. A null or empty sign shows the localized
		// placeholder.
		if(SignatureValue!=null){
			if(thisplayer.sign!=null && !thisplayer.sign.Equals(string.Empty)){
				SignatureValue.text = thisplayer.sign;
			}else{
				SignatureValue.text = Localization.instance.Get("signatureEmpty");
			}
		}

		// The static LadderData.showWeek decides which score is shown, so it must be set before
		// the row is filled.
		if(LadderData.showWeek)
		{
			LadderScore.text =NumberUtil.formatLongNumber (thisplayer.tscore.ToString(),4);

		}else
		{
			LadderScore.text = NumberUtil.formatLongNumber(thisplayer.score.ToString(),4);
		}
		if(WinRound!=null && LostRound!=null){
			WinRound.text = thisplayer.wins.ToString();
			LostRound.text = (thisplayer.rounds-thisplayer.wins).ToString();
		}
		// The level always comes from score, also in the week view, where score holds the ladder
		// value.
		long _level = UserData.Ladder.GetLevelByScore (thisplayer.score);
		LadderLevel.text = _level.ToString();
		LadderLevelSprite.spriteName = "Ladder_LV_Small_" + _level;
		LadderLevelSprite.MakePixelPerfect ();
		int trend = thisplayer.up;
		// An up value of 0, 1 or -1 chooses the flat, up or down arrow; any other value keeps the
		// previous sprite.
		if(trend == 0)
		{
			up.spriteName = "Ladder_Item_No";
		}
		else if(trend == 1)
		{
			up.spriteName = "Ladder_Item_Up";
		}
		else if(trend == -1)
		{
			up.spriteName = "Ladder_Item_Down";
		}
		up.MakePixelPerfect ();
		golds.text = NumberUtil.formatLongNumber(thisplayer.golds.ToString(),2);
		Tround.text = thisplayer.trounds.ToString();
		Tdelt.text = NumberUtil.formatLongNumber(thisplayer.tdelt.ToString(),2);
		//设置频道
		if(HallInfo.instance.onlinePlayerTable.ContainsKey(thisplayer.uid)){
			// A channel of 0 shows hall and hides the play button. Any other number is shown after
			// id, so 3 shows id3.
			if(HallInfo.instance.onlinePlayerTable[thisplayer.uid] == 0)
			{
				channel.text = "hall";//大厅走个字母
				GoPlayBtn.SetActive(false);
			}
			else{
				channel.text = "id" + HallInfo.instance.onlinePlayerTable[thisplayer.uid];
			}
		}

		// Without lineList, the rank-only hiding below is skipped.
		if(HallInfo.instance.lineList == null){
			return;
		}
		if(isRank){ //排行榜隐藏多余列表
			Tround.gameObject.SetActive(false);
			Tdelt.gameObject.SetActive(false);
			DayHandLabel.gameObject.SetActive(false);
			TWinLabel.gameObject.SetActive(false);
		}
	}

	private bool havehead = false;
	/// <summary>
	/// 设置头像按钮显示隐藏
	/// </summary>
	/// <param name="bt">Bt.</param>
	private void showHead(GameObject bt)
	{
		// havehead makes the avatar load once per row, so later clicks do nothing.
		if(head != null && !havehead)
		{
			FPBitmap bitMap = head.GetComponent<FPBitmap>();
			// The avatar is placed 5 units in front of the head object and sized 60 by 60.
			bitMap.MyPostion = new Vector3(head.transform.localPosition.x,head.transform.localPosition.y,head.transform.localPosition.z-5);
			bitMap.MyScale = new Vector3(60,60,1);
			bitMap.imageUrl = Configs.HttpServerAvatarUrl + thisplayer.username+"&type=large";
			havehead = true;
		}
	}
}
