/*
 * Fetches season and week ladder rankings and the player's own (or another player's) ladder stats
 * over HTTP, then fills one scrolling table of item prefabs from them. Start loads the shared item
 * prefab and schedules updateData every 1800 seconds. updateData requests only the lists that are
 * empty, and it clears the static lists once more than 1800 units of HallInfo systime have passed
 * since the last check. Replies come back through requestSuccessed and are routed by request tag.
 * The two checkbox handlers switch which list and which stats are shown, and both reuse the same
 * SeasonList pool of row objects.
 */
using UnityEngine;
using System.Collections;
using System;
using GardeVio;

/// <summary>
/// 展示梯子的类
/// </summary>
public class LadderData : MonoBehaviour,BGIRequestResult
{
	public GameObject SeasonTable;//排序列表

	/// <summary>
	/// Static, so parsed rows outlive this panel and a reopened panel can skip the season request.
	/// </summary>
	public static BetterList<Player> SeasonLadderRands = new BetterList<Player>();

	public static BetterList<Player> weekLadderRands = new BetterList<Player>();

	public UILabel myName;

	public UILabel myrank;

	public UILabel myscore;

	public UILabel mywin;

	public UILabel mylost;

	public UILabel rankCount;

	private static GameObject ladderItem = null;

	public UISprite QBG;

	public UISprite WBG;

	public UISprite logoShow;

	/// <summary>
	/// Static flag that LadderItemManager reads to choose between tscore and score when a row is
	/// filled.
	/// </summary>
	public static bool showWeek = false;

	public UICheckbox Weekcheckbox;
	public UICheckbox Seasoncheckbox;

	bool isupdate = false;

	/// <summary>
	/// Caps how many rows are shown; it is 30 unless toSetRankCount overwrites it from
	/// mobile_ladderCount.
	/// </summary>
	private static int showItemCount = 30;//显示排名个数

	public UILabel QidLable;

	private static ArrayList SeasonInfo = null;

	private static ArrayList WeekInfo = null;

	public GameObject effect;

	private int Wscore;
	private int Wrank;
	private int Wrounds;
	private int Wwin;

	private int Qscore;
	private int Qrank;
	private int Qrounds;
	private int Qwin;

	/// <summary>
	/// requestSuccessed uses these tags to tell the four replies apart, so they must stay distinct.
	/// </summary>
	private int SeasonTag = 1;
	private int weekTag = 2;
	private int myladderTag = 3;
	private int otherladderTag = 4;

	void Start(){
		if (ladderItem == null) 
		{
			ladderItem = Resources.Load("ladderItem") as GameObject;
		}
		logoShow.enabled = false;
		showWeek = false;
		// The first call runs at once, then repeats every 1800 seconds while this component
		// exists.
		InvokeRepeating("updateData",0f,1800.0f); //延时 _每次更新时间
	}

	private void toSetRankCount(){
		if(UserData.configs.ContainsKey("mobile_ladderCount")&& UserData.configs["mobile_ladderCount"]!=null)
		{
			showItemCount = int.Parse (UserData.configs["mobile_ladderCount"].ToString());
		}
	}

	#region 初始化梯子相关数据
	/// <summary>
	/// 初始化我的梯子参数
	/// </summary>
	public void InitMyLadder(){
		rankCount.text = showItemCount.ToString();
		myName.text = HallInfo.instance.player.nickname;
		string url = Configs.HttpServerUrl + "/main/purpose.php?ac=ladder&sk="+UserData.sessionKey;
		Debuger.oLLog ("___myladderURL:"+Configs.HttpServerUrl + "/main/purpose.php?ac=ladder");
		BGHttpRequest.newRequest( this, BGHttpRequest.RequestType.TEXT, url, myladderTag,20,false,false);
	}
	/// <summary>
	/// 初始化别人的梯子参数
	/// </summary>
	public void InitOtherLadder(int uid,string username,string nickname){
		myName.text = nickname;
		// Uses the same reply format as InitMyLadder, so both tags end up in handleMyLadderInfo.
		string url = Configs.HttpServerUrl + "/main/personal.php?uid="+uid+"&username="+username+"&ac=ladder&sk="+UserData.sessionKey;
		BGHttpRequest.newRequest( this, BGHttpRequest.RequestType.TEXT, url, otherladderTag,20,false,false);
	}
	private void clearlist(){
		SeasonLadderRands.Clear();
		weekLadderRands.Clear();
	}
	#endregion

	void OnDestroy()
	{
		isupdate = false;
		logoShow.enabled = false;
		showWeek = false;
	}

	/// <summary>
	/// Static, so the time of the last refresh is shared across panel instances.
	/// </summary>
	private static int checkInfoTime = 0;

	#region 解析梯子列表
	/// <summary>
	/// 每隔半小时更新一次服务器的数据
	/// 只有第一次进入梯子界面时执行初始化list
	/// </summary>
	void updateData()
	{
		// Example: with the last check at 5000 and systime now 6900, 1900 > 1800, so both lists
		// are cleared and refetched below. At 6000 the cached lists are kept.
		if(HallInfo.instance.systime-checkInfoTime>1800){
			clearlist();
		}
		checkInfoTime = HallInfo.instance.systime;
		isupdate = true;
		// Cached season rows with no row objects yet, as on a freshly opened panel, build the
		// table without a request.
		if (SeasonLadderRands != null && SeasonLadderRands.size > 0)
		{
			if (SeasonList.size == 0)
			{
				initSeasonlist();
			}
		}
		else
		{
			string seasonUrl = Configs.HttpServerUrl + "/main/rank.php?no=5&sk="+UserData.sessionKey;
			Debuger.oLLog("+____seasonURL:"+Configs.HttpServerUrl + "/main/rank.php?no=5");
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, seasonUrl, SeasonTag,20,false,false);
		}

		//周排行榜
		if (weekLadderRands != null && weekLadderRands.size > 0)
		{
		}
		else
		{
			// Week rows are requested only when none are cached; they are drawn only when the week
			// checkbox is chosen.
			string weekUrl=Configs.HttpServerUrl + "/main/rank.php?no=4&sk="+UserData.sessionKey;
			Debuger.oLLog("__________weakURL:"+Configs.HttpServerUrl + "/main/rank.php?no=4");
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, weekUrl, weekTag , 20, false,false);
		}
	}

	void BGIRequestResult.requestSuccessed(string responeStr,int requestTag){
		if (requestTag == SeasonTag) 
		{
			Debuger.oLLog ("Season" + responeStr);
			handleSeasonInfo (responeStr);
		}
		else if (requestTag==weekTag) 
		{
			Debuger.oLLog ("WEek" + responeStr);
			handleWeekInfo (responeStr);
		}
		else  if(requestTag == myladderTag)
		{
			Debuger.oLLog ("MYLadder" + responeStr);
			// Empty replies are ignored, which leaves the previous W and Q values in place.
			if(responeStr.Length!=0){
				handleMyLadderInfo(responeStr);
			}
		}
		else  if(requestTag == otherladderTag)
		{
			Debuger.oLLog ("OTHERLadder" + responeStr);
			if(responeStr.Length!=0){
				handleMyLadderInfo(responeStr);
			}
		}
	}

	public void requestFail (int requestTag){
		// Failures are only logged and nothing is retried, so a failed list stays empty until the
		// next 1800-second call.
		Debuger.oLLog ("_____________________________"+requestTag);

	}

	public void requestSuccessedTexture(Texture texure, int requestTag)
	{
	}
		
	private void handleSeasonInfo(string info)
	{
		Debuger.oLLog ("_____@解析季度排行");
		ArrayList al = JsonExt.arrayListFromJson (info);
		// The check runs after parsing; an empty or non-array reply leaves the list unchanged.
		if (info == null || al == null || al.Count == 0)
			return;
	
		// Rows are appended. updateData requests a list only while it is empty, which keeps each
		// list to one reply.
		for(int i = 0; i < al.Count;i++)
		{
			Hashtable player=al[i] as Hashtable;
			Player hallPlayer=new Player(); 
			hallPlayer.uid=int.Parse (player["uid"].ToString());
			hallPlayer.username=player["un"].ToString();
			hallPlayer.nickname=player["nn"].ToString();
			hallPlayer.score=int.Parse (player["score"].ToString());
			hallPlayer.wins=int.Parse (player["wins"].ToString());
			hallPlayer.rounds=int.Parse (player["rounds"].ToString());
			hallPlayer.up=int.Parse (player["up"].ToString());
			// Rank comes from the order of the reply, not from a field, so the first entry is rank
			// 1.
			hallPlayer.rank=i+1;
			hallPlayer.golds=Int64.Parse (player["golds"].ToString());
			hallPlayer.trounds=int.Parse (player["trounds"].ToString());
			hallPlayer.tdelt=int.Parse (player["tdelt"].ToString());
			SeasonLadderRands.Add(hallPlayer);
		}
		// The first data builds the table; later data refreshes the rows only while the season
		// view is active.
		if (SeasonList.size == 0) 
		{
			initSeasonlist();
		}
		else if (!showWeek)
		{
			refreshList();
		}
	}

	private void handleWeekInfo(string info)
	{
		ArrayList al = JsonExt.arrayListFromJson (info);
		if (info == null || al == null || al.Count == 0)
			return;
		
		for(int i = 0; i < al.Count;i++)
		{
			Hashtable player=al[i] as Hashtable;
			Player hallPlayer=new Player(); 
			hallPlayer.uid=int.Parse (player["uid"].ToString());
			hallPlayer.username=player["un"].ToString();
			hallPlayer.nickname=player["nn"].ToString();
			// Week rows keep the weekly score in tscore and the ladder value in score.
			// LadderItemManager shows tscore in the week view and takes the level icon from score.
			hallPlayer.tscore=int.Parse (player["score"].ToString());
			hallPlayer.wins=int.Parse (player["wins"].ToString());
			hallPlayer.rounds=int.Parse (player["rounds"].ToString());
			hallPlayer.up=int.Parse (player["up"].ToString());
			hallPlayer.rank=i+1;
			hallPlayer.golds=Int64.Parse (player["golds"].ToString());
			hallPlayer.trounds=int.Parse (player["trounds"].ToString());
			hallPlayer.tdelt=int.Parse (player["tdelt"].ToString());
			hallPlayer.score=int.Parse (player["ladder"].ToString());

			weekLadderRands.Add(hallPlayer);
		}
	}

	private void handleMyLadderInfo(string info)
	{
		Debuger.oLLog ("______@info:"+info);
		Hashtable reply=JsonExt.hashtableFromJson (info);
		// The W fields feed ShowWeekList and the Q fields feed showMySeason; a missing lweek,
		// lquarter or info entry throws here.
		if(reply.Count>0)
		{
			Hashtable  weekInfo =reply["lweek"]as Hashtable;
			Wscore=int.Parse (weekInfo["score"].ToString());
			Wrank=int.Parse (weekInfo["rank"].ToString());
			Wrounds=int.Parse (weekInfo["rounds"].ToString());
			Wwin=int.Parse (weekInfo["wins"].ToString());

			Hashtable  seasonInfo =reply["lquarter"]as Hashtable;
			Qscore=int.Parse (seasonInfo["score"].ToString());
			Qrank=int.Parse (seasonInfo["rank"].ToString());
			Qrounds=int.Parse (seasonInfo["rounds"].ToString());
			Qwin=int.Parse (seasonInfo["wins"].ToString());

			Hashtable  infoTable =reply["info"]as Hashtable;
			Hashtable  qidInfo =infoTable["qid"]as Hashtable;
			int qid=int.Parse (  qidInfo["qid"].ToString());
			// The localized ji1 text is used as a format string with the qid in slot 0.
			QidLable.text = string.Format (Localization.instance.Get ("ji1"), qid);
		}
	}

	#endregion


	#region 改变显示排行列表状态
	/// <summary>
	/// 显示排行：季度排行和周排行
	/// </summary>
	public void ShowSeasonList(){
		Debuger.oLLog ("_____ShowSeasonList_______#:");
		if (Seasoncheckbox.isChecked) {
			showWeek = false;
			QBG.enabled = false;
			WBG.enabled = true;
			if (!showWeek) {
				FrameDelayCall.Add (showMySeason, 18, this, true);
			}
			// firstRun is set only inside initSeasonlist, so this rebuild happens only after the
			// table has been built once.
			if(firstRun){
				initSeasonlist(); 
			}
		}
	}

	private void showMySeason()
	{
		myscore.text=Qscore.ToString ();
		// A rank of 0 is shown as 1000+. Lost rounds are rounds minus wins, so 40 rounds and 25
		// wins show 15.
		if(Qrank==0){
			myrank.text = "1000+";
		}else{
			myrank.text = Qrank.ToString();
		}
		mywin.text=Qwin.ToString ();
		mylost.text=(Qrounds-Qwin).ToString ();
	}

	#endregion


	#region 初始化排行列表
	/// <summary>
	/// Pool of row objects shared by both views: rows are reused by index and surplus rows are
	/// hidden, never destroyed.
	/// </summary>
	private BetterList<GameObject> SeasonList = new BetterList<GameObject>();
	private BetterList<GameObject> weekList = new BetterList<GameObject>();

	private bool firstRun = false;

	private int currentCount=0;
	/// <summary>
	/// Builds in two passes. The first call sets firstRun, reschedules itself through
	/// FrameDelayCall.AddTime and returns. The second call sets the level logo from the top
	/// player's score, fills the rows, resets the scroll and shows the effect.
	/// </summary>
	private void initSeasonlist(){//季度排行
		if(SeasonLadderRands.size==0)return;

		if (!firstRun) {
			firstRun = true;
			FrameDelayCall.AddTime (initSeasonlist, 1, this, true, true);
			return;
		}
		long curlevel = UserData.Ladder.GetLevelByScore (SeasonLadderRands[0].score);
		logoShow.enabled = true;
		logoShow.spriteName = "Ladder_LV_Big_" + curlevel;
		logoShow.MakePixelPerfect ();
		refreshList ();
		SeasonTable.transform.parent.GetComponent<UIDraggablePanel> ().ResetPosition ();

		effect.SetActive (true);
	}

	//刷新列表
	private void refreshList()
	{
		// Example: 50 rows with showItemCount 30 gives 30, while 12 rows gives 12.
		currentCount = (SeasonLadderRands.size > showItemCount)? showItemCount:SeasonLadderRands.size;

		for (int i = 0; i < currentCount; i++)
		{
			if(i < SeasonList.size)
			{
				SeasonList[i].GetComponent<LadderItemManager>().player =  SeasonLadderRands[i];
			}
			else
			{
				GameObject go = FPanelHelper.toInitPrefab(ladderItem,SeasonTable.transform);
				go.GetComponent<LadderItemManager>().player = SeasonLadderRands[i];
				go.transform.localPosition = new Vector3(0,(float)(52* i),-1);
				SeasonList.Add(go);
			}
		}
		// Rows beyond currentCount stay pooled but inactive. For example, after switching from 30
		// season rows to 10 week rows, rows 10 to 29 are hidden.
		for (int i = 0; i < SeasonList.size; i++) SeasonList[i].SetActive(i < currentCount);
		SeasonTable.GetComponent<UITable>().repositionNow = true;
	}


	// 周排行榜显示
	public void ShowWeekList()
	{
		if (Weekcheckbox.isChecked) {
			showWeek = true;
			QBG.enabled = true;
			WBG.enabled = false;
			myscore.text=Wscore.ToString ();
			if(Wrank==0){
				myrank.text = "1000+";
			}else{
				myrank.text = Wrank.ToString();
			}
			mywin.text=Wwin.ToString ();
			mylost.text=(Wrounds-Wwin).ToString ();
			
			Initweeklist();
		}
	}
	/// <summary>
	/// 初始化周排行
	/// </summary>
	private void Initweeklist(){
		Debuger.oLLog ("______初始化周排行___#");
		// Uses the same reuse-by-index as refreshList, but on weekLadderRands. Reused rows are
		// filled again, and because showWeek is already true, LadderItemManager shows tscore.
		currentCount = (weekLadderRands.size > showItemCount)? showItemCount:weekLadderRands.size;
		for (int i = 0; i < currentCount; i++)
		{
			if(i < SeasonList.size)
			{
				SeasonList[i].GetComponent<LadderItemManager>().player = weekLadderRands[i];
			}
			else
			{
				GameObject go = FPanelHelper.toInitPrefab(ladderItem,SeasonTable.transform);
				go.GetComponent<LadderItemManager>().player =  weekLadderRands[i];
				go.transform.localPosition = new Vector3(0,0,-1);
				SeasonList.Add(go);
			}
		}
		for (int i = 0; i < SeasonList.size; i++) SeasonList[i].SetActive(i < currentCount);
		SeasonTable.GetComponent<UITable>().repositionNow = true;
		SeasonTable.transform.parent.GetComponent<UIDraggablePanel> ().ResetPosition ();
	}

	#endregion

	public void LadderClick()
	{
		FPanelHelper.createNewPanel("LadderHelp",FPanelHelper.MoveType.SubAdd);
	}

}
