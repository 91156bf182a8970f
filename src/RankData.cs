/*
 * Shows the wealth ranking panel: the player's own chip rank, nickname and golds at the top, and
 * one row per entry of HallInfo.rankList below. The list is cached in HallInfo, so SelRankList
 * requests it only when rankList is null. Otherwise, and also after a reply is parsed,
 * InitRankItem is scheduled through FrameDelayCall.AddTime. Rows use LadderItemManager with isRank
 * set, and the table is repositioned 0.1 seconds later. The load object covers the list until the
 * rows are built or it is clicked.
 */
using UnityEngine;
using System.Collections;
using GardeVio;
/// <summary>
/// 排行榜数据源
/// </summary>
public class RankData : MonoBehaviour {
	//显示主界面玩家排行、筹码和昵称
	public UILabel rankCountValue;
	
	public UISysFontLabel nickNameValue;
	
	public UILabel goldsValue;
	//生成排行榜的pro和table
	private GameObject rankItem;
	
	public GameObject rankTable;
	
	public UIEventListener load;
	
	/// <summary>
	/// Holds the most recently started instance.
	/// </summary>
	public static RankData intance = null;

	
	void Start(){
		intance = this;
		if (rankItem==null){
			rankItem=Resources.Load("WealthRank/rankItem")as GameObject;
		}
		load.onClick += hideLoading;

		SetProperty ();
		SelRankList ();
	}

	void OnDestroy(){
		// Removes the handler added in Start, so the load listener no longer calls into this
		// destroyed object.
		load.onClick -= hideLoading;
	}
	/// <summary>
	/// 设置排行榜属性，包括昵称，排行，筹码（设置中心玩家排）
	/// </summary>
	void SetProperty ()
	{
		rankCountValue.text = HallInfo.instance.player.chipRank ;

		nickNameValue.Text = HallInfo.instance.player.nickname;
		goldsValue.text = NumberUtil.formatLongNumber(HallInfo.instance.player.golds.ToString(),4);
	}
	/// <summary>
	/// 初始化每一个ｌａｂｅｌ
	/// </summary>
	void InitRankItem(){
		load.gameObject.SetActive (false);
		if (HallInfo.instance.rankList==null){
			return ;	
		}
		for (int i=0;i<HallInfo.instance.rankList.size;i++){
			GameObject go=FPanelHelper.toInitPrefab(rankItem,rankTable.transform);
			LadderItemManager  item=go.GetComponent<LadderItemManager>();
			item.isRank=true;
			item.player=HallInfo.instance.rankList[i];
			go.transform.localPosition = new Vector3(0,(float)(52* i),-1);
		}
		this.Invoke ("toDelayScroll", 0.1f);
	}
	private void toDelayScroll(){
		rankTable.GetComponent<UITable> ().repositionNow = true;
	}

	/// <summary>
	/// 把ｂｅｔ消息转到回调接口中
	/// </summary>
	public void SelRankList(){
		load.gameObject.SetActive (true);
		if (HallInfo.instance.rankList == null){
			string url=  Configs.HttpServerUrl+"/main/rank.php?no=1&sessionKey="+UserData.sessionKey;
			Debuger.oLLogError("_____SelRankListUrl_____$:"+Configs.HttpServerUrl+"/main/rank.php?no=1");
			BGHttpRequest.simpleRequest(new HttpRequestCallBack(requestSuccessed),BGHttpRequest.RequestType.TEXT, url,false,false);
		}else{
			FrameDelayCall.AddTime (InitRankItem,0.5f,this,false,false);
		}
	}
	
	void requestSuccessed(object responeStr){
		Hashtable result= JsonExt.hashtableFromJson(responeStr.ToString());
		if (result.ContainsKey ("rank")) {
						HallInfo.instance.player.chipRank = result ["rank"].ToString ();
		}
		if(HallInfo.instance.rankList == null){
			HallInfo.instance.rankList = new BetterList<Player> ();
		}else{
			HallInfo.instance.rankList.Clear();
		}
		// Entries are looked up by the keys 0, 1, ... up to result.Count - 1. The count also
		// includes non-row keys such as rank, so with rank plus 10 rows, keys 0 to 10 are tried
		// and missing keys are skipped.
		for (int i=0;i<result.Count;i++)//Json的数据结构中，key是乱序，所以采用Hash表操作（循环）
		{
			if(result.ContainsKey(i.ToString()))
			{
				Player player = new Player();
				Hashtable playerInfo = result[i.ToString ()] as Hashtable;
				player.uid = int.Parse (playerInfo["uid"].ToString ());
				// Entries without un are dropped after uid has been parsed. Rank still comes from
				// the key, so keys 0 and 2 give ranks 1 and 3.
				if (playerInfo["un"] == null) 
				{
					continue;
				}
				player.username = playerInfo["un"].ToString ();
				player.nickname = playerInfo["nn"].ToString ();
				// The single score field feeds golds, tscore and score.
				player.golds = long.Parse(playerInfo["score"].ToString ());
				player.tscore=long.Parse(playerInfo["score"].ToString ());
				player.score=long.Parse(playerInfo["score"].ToString ());
				// rounds, wins and sign are optional and keep their default values when absent.
				if(playerInfo["rounds"]!=null){
					player.rounds = int.Parse(playerInfo["rounds"].ToString ());
				}
				if(playerInfo["wins"]!=null){
				player.wins=int.Parse(playerInfo["wins"].ToString ());
				}
				player.chipRank = (i+1).ToString ();
				player.rank = i+ 1;
				if(playerInfo["sign"]!=null){
					player.sign = playerInfo["sign"].ToString();
				}
				
				HallInfo.instance.rankList.Add(player);
			}
		}
		FrameDelayCall.AddTime (InitRankItem,0.5f,this,false,false);
	}

	/// <summary>
	/// 隐藏Load的标签
	/// </summary>
	/// <param name="obj">Object.</param>
	void hideLoading(GameObject obj){
		load.gameObject.SetActive (false);
	}
}
