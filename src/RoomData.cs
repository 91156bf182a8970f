/*
 * Turns JSON payloads into shared static state that the hall and game scenes read: room and chat
 * server addresses, the HallInfo room lists, online counts, friends, mail, gifts and coin values.
 * Most analyze methods clear or replace their target before filling it, so a later payload
 * supersedes the earlier one; analyzeFriendInfo merges into existing friends and analyzeCoinsList
 * appends. Some steps depend on others: analyzeRoomInfo reads tablenameStr for every room,
 * analyzeCoinsList needs channelsInfo filled, and online counts are applied once both the counts
 * and the room list exist, whichever arrives first. selectRoom and getRoomInfo then search the
 * lists that analyzeRoomInfo built.
 */
using UnityEngine;
using System.Collections;
using System;
using GardeVio;
using System.Collections.Generic;

public static class RoomData
{
	/// <summary>
	/// Holds RoomServiceInfo objects built by analyzeRoomServicesInfo; each call empties it first.
	/// </summary>
	public static ArrayList roomServices = new ArrayList();
	/// <summary>
	/// Same shape as roomServices, rebuilt by analyzeChatServicesInfo.
	/// </summary>
	public static ArrayList chatServices = new ArrayList();
	/// <summary>
	/// Entries must be ChannelInfo objects, because analyzeCoinsList casts each one and calls
	/// handleCoinsList on it.
	/// </summary>
	public static ArrayList channelsInfo = new ArrayList();
	public static ArrayList actiityInfo = new ArrayList();
	public static ChannelInfo currentChannelInfo=null;
	/// <summary>
	/// Coin values in payload order; ChannelInfo maps its own coins to positions in this list
	/// through getCoinIndex.
	/// </summary>
	public static List<int> coinsList=new List<int>();
	private static readonly Dictionary<string, RoomInfo> roomlistsort = new Dictionary<string, RoomInfo>();
	private static string comparekey=string.Empty;

	/// <summary>
	/// Latest online-count table, kept so that analyzeRoomInfo can apply it to a room list that
	/// arrives after the counts.
	/// </summary>
	private static Hashtable onlineData=null;

	/// <summary>
	/// JSON array of table names per sngid and language; it has to be set before analyzeRoomInfo
	/// runs, since each parsed room looks its name up here.
	/// </summary>
	public static string tablenameStr=string.Empty;
	public static string roominfoStr=string.Empty;
	/// <summary>
	/// Set by selectRoom to the same object as HallInfo.instance.currentRoomInfo, so it is null
	/// whenever that lookup finds no room.
	/// </summary>
	public static RoomInfo nowTableID=null;

	//enter hall or not
	public static bool EnterHall=false;
	//open room by table list
	public static bool EnterTableByList=false;
	//sng table
	public static bool EnterSngRoomList=false;
	//显示的房间类型
	public static int roomType=12;

	public static int enterRoomError=0;
	// Enter-room reply codes kept in enterRoomError (GameSceneManager.handleRoomInfo).
	public const int R_SUCCESS=0, R_SNG_IS_FULL=11, R_SNG_CHIP_TOO_LOW=12;

	/// <summary>
	/// 当前房间的盲注大小.
	/// </summary>
	public static long currentSb=0;
	public static long sngWinChips = 0;
	public static int sngRank = 0;

	public static int currentTid = 999;

	/// <summary>
	/// The null check matters because a Dictionary lookup with a null key throws; a null id and an
	/// unknown id both give null.
	/// </summary>
	public static RoomInfo FindRoomByID(string tableid)
	{
		if (tableid != null && RoomData.roomlistsort.ContainsKey(tableid))
		{
			return RoomData.roomlistsort[tableid];
		}
		return null;
	}
	
	public static void analyzeRoomServicesInfo(string roomServicesInfoStr)
	{
		ArrayList roomListInfo = JsonExt.arrayListFromJson(roomServicesInfoStr);
		RoomData.roomServices.Clear();
		for(int i=0;i<roomListInfo.Count;i++)
		{
			// Each element must be a JSON object; anything else makes the reads below throw into
			// the catch.
			Hashtable roomInfoHash=roomListInfo[i] as Hashtable;
			// The try sits inside the loop, so a bad entry is logged and skipped while the
			// remaining entries still load.
			try
			{
				string ip  = (string)roomInfoHash["host"];
				// The port goes through ToString, so both a JSON number and a numeric string are
				// accepted.
				int port   = int.Parse(roomInfoHash["port"].ToString());
				
				// An entry without a host string is skipped but still logged.
				if (ip!=null) {
					RoomServiceInfo  roomService = new RoomServiceInfo(ip,port);
					RoomData.roomServices.Add(roomService);
				}
				Debuger.oLLog("----IP:"+ip+" PORT:"+port);
			}catch(System.Exception exce)
			{
				Debuger.oLLog(exce.ToString());
			}
		}
	}
	public static void analyzeMobileActiityInfo(string mobileActiityInfo)
	{
		Debuger.oLLog("mobileActiityInfo=="+mobileActiityInfo);
		ArrayList activityListInfo = JsonExt.arrayListFromJson(mobileActiityInfo);
		// Clear empties the previous list object before the field is pointed at the new one, so
		// any code still holding the old reference sees it empty.
		RoomData.actiityInfo.Clear();
		actiityInfo=activityListInfo;
	}
	public static void analyzeChatServicesInfo(string roomServicesInfoStr)
	{
		// Unlike analyzeRoomServicesInfo there is no per-entry catch: the port must be a JSON
		// string because of the cast, and any exception ends the loop with only the earlier
		// entries added.
		ArrayList roomListInfo = JsonExt.arrayListFromJson(roomServicesInfoStr);
		RoomData.chatServices.Clear();
		for(int i=0;i<roomListInfo.Count;i++)
		{
			Hashtable roomInfoHash=roomListInfo[i] as Hashtable;
			
			string ip=(string) roomInfoHash["host"];
			int    port=int.Parse((string)roomInfoHash["port"]);
			
			if (ip!=null) {
				RoomServiceInfo  roomService = new RoomServiceInfo(ip,port);
				
				RoomData.chatServices.Add(roomService);
				
			}
		}
	}

	// data: a table's count of players by room, keyed "sngid_maxpos_sb"; kept for a room list parsed later.
	public static void analyzeOnlineInfo(Hashtable data)
	{
		onlineData=data;
		// Counts are applied now only if a room list exists; otherwise analyzeRoomInfo applies the
		// stored table when it finishes, so the two calls may come in either order.
		if(onlineData!=null&&HallInfo.instance.roomlist!=null)
			processOnlineInfo();
	}
	private static void processOnlineInfo()
	{
		for(int i=0;i<HallInfo.instance.roomlist.size;i++)
		{
			RoomInfo r=HallInfo.instance.roomlist[i];
			// The key joins three fields, e.g. sngid 12, maxPos 9, smallBlind 50 gives "12_9_50";
			// a missing key yields null, which Convert.ToInt32 turns into 0. SNG rooms in
			// roomSnglist get no count.
			r.onlinenum=Convert.ToInt32(onlineData[r.sngid+"_"+r.maxPos+"_"+r.smallBlind]);
		}
	}
	
	//判断参数sngid是不是sng
	public static bool isSng(int sngid)
	{
		// Every sngid up to 10, including 0 and negatives, counts as SNG; getRoomList uses the
		// same threshold, so the two tests must change together.
		if(sngid<=10)
		{
			return true;
		}
		return false;
	}
	//根据sngid获得相应的SNG类型还是非SNG类型的列表
	public static BetterList<RoomInfo> getRoomList(int sngid)
	{
		if(sngid<=10)
		{
			return HallInfo.instance.roomSnglist;
		}
		else
		{
			return HallInfo.instance.roomlist;
		}
	}
	public static string getTableNameBySngid(int sngid)
	{
		// The name table is parsed again on every call; a missing sngid gives an empty string, and
		// a missing language key gives null.
		ArrayList tableNameInfo = JsonExt.arrayListFromJson(RoomData.tablenameStr);
		for(int i=0;i<tableNameInfo.Count;i++)
		{
			Hashtable tableinfo=tableNameInfo[i] as Hashtable;
			if(sngid==int.Parse((string)tableinfo["sngid"]))
			{
				return (string) tableinfo[Localization.instance.currentLanguage];
			}
		}
		return string.Empty;
	}
	public static void analyzeRoomInfo(string roominfoStr)
	{
		Debuger.oLLog("roominfoStr-------->"+roominfoStr);
		ArrayList roomListInfo = JsonExt.arrayListFromJson(roominfoStr);
		// A payload that does not parse leaves the previous room lists untouched.
		if(roomListInfo==null)
		{
			return;
		}
		// New list objects replace the old ones, so references taken earlier keep the previous
		// rooms.
		HallInfo.instance.roomSnglist=new BetterList<RoomInfo>();
		HallInfo.instance.roomlist=new BetterList<RoomInfo>();
		for(int i=0;i<roomListInfo.Count;i++)
		{
			
			Hashtable roomInfoHash=roomListInfo[i] as Hashtable;
			
			RoomInfo roomInfo=new RoomInfo();
			
			roomInfo.smallBlind=Convert.ToInt32((string)roomInfoHash["sb"]);

			roomInfo.outstime = int.Parse((string)roomInfoHash["outs"]);
			roomInfo.maxPos = int.Parse((string)roomInfoHash["maxpos"]);
			roomInfo.sngid = int.Parse((string)roomInfoHash["sngid"]);
			roomInfo.sngChips = Convert.ToInt64(roomInfoHash["sngChips"]);
			roomInfo.sngcard = Convert.ToInt32(roomInfoHash["sngcard"]);
			int isshow = int.Parse((string)roomInfoHash["nshow"]);
			roomInfo.nshow=(isshow==0?false:true);
			// Buy-ins are multiples of the big blind, twice the small blind: sb 50 with maxb 200
			// gives 2*50*200 = 20000.
			roomInfo.maxBuyIn=2*roomInfo.smallBlind*long.Parse(roomInfoHash["maxb"].ToString());
			roomInfo.midBuyIn=2*roomInfo.smallBlind*long.Parse(roomInfoHash["midb"].ToString());
			roomInfo.minBuyIn=2*roomInfo.smallBlind*long.Parse(roomInfoHash["minb"].ToString());

			// The bonus pools every seat's entry and the serve share is a tenth by integer
			// division: maxPos 9 and sngChips 1000 give 9000 and 100.
			roomInfo.sngBonusChips = roomInfo.maxPos*roomInfo.sngChips;
			roomInfo.sngServeChips = roomInfo.sngChips/10;
			roomInfo.tablename = getTableNameBySngid(roomInfo.sngid);
			
			// Rooms with nshow "0" are parsed but never listed, so getRoomInfo cannot find them.
			if(roomInfo.nshow)
				{
					getRoomList(roomInfo.sngid).Add(roomInfo);
				}
		}

		// The final order is by tier (sngid, as RoomList groups the rooms), then maxPos, then small
		// blind, as the sort keeps equal items in order.
		HallInfo.instance.roomlist.Sort(SortRoomListBySb);
		HallInfo.instance.roomlist.Sort(SortRoomListByMaxpos);
		HallInfo.instance.roomlist.Sort(SortRoomListBySngid);
		HallInfo.instance.roomSnglist.Sort(SortRoomListBySngid);
		// Applies counts that arrived before this room list.
		if(onlineData!=null)
			processOnlineInfo();
		
	}
	
	//比较方法，maxpos排门
	public static int SortRoomListByMaxpos(RoomInfo x, RoomInfo y)
	{
		// Ascending comparers; analyzeRoomInfo chains all three to order the lists.
		if(x.maxPos>y.maxPos)
			return 1;
		if(x.maxPos<y.maxPos)
			return -1;
		return 0;
	}
	//比较方法，sb排门
	public static int SortRoomListBySb(RoomInfo x, RoomInfo y) 
	{
		if(x.smallBlind>y.smallBlind)
			return 1;
		if(x.smallBlind<y.smallBlind)
			return -1;
		return 0;
	}
	//比较方法，sngid排序
	public static int SortRoomListBySngid(RoomInfo x, RoomInfo y)
	{
		if(x.sngid>y.sngid)
			return 1;
		if(x.sngid<y.sngid)
			return -1;
		return 0;
	}
	
	public static void analyzeFriendInfo(string friendinfo)
	{
		Debuger.oLLog(friendinfo);
		Hashtable json=JsonExt.hashtableFromJson(friendinfo);
		ArrayList listArr = json["list"] as ArrayList;
		FPMyFriend friend;
		for(int i = 0; i < listArr.Count; i++) {
			Hashtable item = listArr[i] as Hashtable;
			// Friends are matched by username: a known friend object is updated in place, and
			// friends missing from this payload are not removed.
			friend = HallInfo.instance.GetFriend(item["username"].ToString());
			if(friend == null) {
				friend = new FPMyFriend();
			}
			friend.uid = item["uid"].ToString();
			friend.vip = item["vip"].ToString();
			friend.golds = item["golds"].ToString();
			friend.sex = item["sex"].ToString();
			friend.level = item["level"].ToString();
			friend.username = item["username"].ToString();
			friend.avatar = item["avatar"].ToString();
			// logindate is the only optional field; every other field must be present or ToString
			// throws.
			if(item.ContainsKey("logindate") && item["logindate"] != null) {
				friend.logindate = item["logindate"].ToString();
			}
			friend.name = item["name"].ToString();
			friend.friendsbonus = int.Parse(item["friendsbonus"].ToString());
			HallInfo.instance.AddFriend(friend);
		}
	}
	
	public static void analyzeEmailInfo(string emailinfo)
	{
		Debuger.oLLog("--------email---------"+emailinfo);
		// The existing list object is reused when present, so holders of it see the new mail.
		if(HallInfo.instance.emaillist != null) {
			HallInfo.instance.emaillist.Clear();
		} else {
			HallInfo.instance.emaillist = new BetterList<FPEmail>();
		}
		Hashtable json=JsonExt.hashtableFromJson(emailinfo);
		ArrayList maillist = json["maillist"] as ArrayList;
		FPEmail email;
		for(int i = 0; i < maillist.Count; i++) {
			email = new FPEmail();
			Hashtable item = maillist[i] as Hashtable;
			email.toid = item["toid"].ToString();
			email.pid = item["pid"].ToString();
			email.username = item["username"].ToString();
			email.nickname = item["nickname"].ToString();
			email.fromid = item["fromid"].ToString();
			email.gender = item["gender"].ToString();
			email.golds = item["golds"].ToString();
			// stones is optional; every other mail field must be present.
			if(item.ContainsKey("stones")) {
				email.stones = item["stones"].ToString();
			}
			email.sendtime = item["sendtime"].ToString();
			email.readtime = item["readtime"].ToString();
			email.dateline = item["dateline"].ToString();
			email.state = item["state"].ToString();
			email.title = item["title"].ToString();
			HallInfo.instance.emaillist.Add(email);
		}
	}
	
	public static void analyzeGiftInfo(string giftinfo)
	{
		// An empty payload returns before anything is reset, keeping the current gift data.
		if (giftinfo == null || string.Empty.Equals (giftinfo) ) {
			return;	
		}
		
		Hashtable json=JsonExt.hashtableFromJson(giftinfo);
		
		// Only giftlist is checked; the other seven collections are assumed to exist whenever it
		// does.
		if(HallInfo.instance.giftlist != null) {
			HallInfo.instance.giftlist.Clear();
			HallInfo.instance.mygift.Clear();
			HallInfo.instance.giftlistSort.Clear();
			HallInfo.instance.myGiftlistSort.Clear();
			HallInfo.instance.boxlist.Clear();
			HallInfo.instance.boxlistSort.Clear();
			HallInfo.instance.myboxlistSort.Clear();
			HallInfo.instance.myboxlist.Clear();
		} else {
			HallInfo.instance.mygift = new BetterList<GiftData>();
			HallInfo.instance.giftlist = new BetterList<GiftData>();
			HallInfo.instance.boxlist = new BetterList<GiftData>();
			HallInfo.instance.myboxlist = new BetterList<GiftData>();
			HallInfo.instance.boxlistSort = new Dictionary<string, GiftData>();
			HallInfo.instance.giftlistSort = new Dictionary<string, GiftData>();
			HallInfo.instance.myGiftlistSort = new Dictionary<string, GiftData>();
			HallInfo.instance.myboxlistSort = new Dictionary<string, GiftData>();
		}
		
		// An unparsable payload still leaves all eight collections emptied.
		if (json == null ) {
			return;
		}
		// props[0] is the gift catalogue, indexed by pid in giftlistSort; owned gifts below can
		// only be matched after it is loaded.
		ArrayList glist = (json["props"] as ArrayList)[0] as ArrayList;
		for(int i = 0; i < glist.Count; i++) {
			GiftData gift = new GiftData();
			gift.fromObject(glist[i]);
			
			HallInfo.instance.giftlistSort[gift.pid] = gift;
			HallInfo.instance.giftlist.Add(gift);
		}
		
		ArrayList blist = new ArrayList();
		// The box catalogue at props[4] is optional; with four or fewer entries no boxes are
		// listed.
		if((json["props"] as ArrayList).Count > 4) {
			blist = (json["props"] as ArrayList)[4] as ArrayList;
		}
		for(int i = 0; i < blist.Count; i++) {
			GiftData gift = new GiftData();
			gift.fromObject(blist[i]);
			HallInfo.instance.boxlist.Add(gift);
			HallInfo.instance.boxlistSort[gift.pid] = gift;
		}
		
		
		string catename = Localization.Localize("mygift");
		ArrayList mylist = json["gift"] as ArrayList;
		for(int i = 0; i < mylist.Count; i++) {
			GiftData mygift = new GiftData();
			
			// An owned gift whose pid is not in the catalogue is dropped.
			if(!HallInfo.instance.giftlistSort.ContainsKey((mylist[i] as Hashtable)["pid"].ToString())) {
				continue;
			}
			// Catalogue values are copied first, then the owned item's own fields overwrite them.
			ObjectUtils.copyValues(HallInfo.instance.giftlistSort[(mylist[i] as Hashtable)["pid"].ToString()], mygift, null, false);
			mygift.fromObject(mylist[i]);
			mygift.catename = catename;
			// A deadline of 0 means no expiry; a positive deadline already before systime drops
			// the gift.
			if(mygift.deadline > 0 && mygift.deadline < HallInfo.instance.systime) {
				continue;
			}
			Debuger.oLLog(mygift.ToString());
			HallInfo.instance.mygift.Add(mygift);
			// giftlist ends up with catalogue entries followed by owned gifts and boxes, while the
			// owned indexes are keyed by upid rather than pid.
			HallInfo.instance.giftlist.Add(mygift);
			HallInfo.instance.myGiftlistSort[mygift.upid] = mygift;
		}
		ArrayList mylist1 = new ArrayList();
		// The "box" key is optional; without it no owned boxes are loaded.
		if(json.ContainsKey("box")) {
			mylist1 = json["box"] as ArrayList;
		}
		for(int i = 0; i < mylist1.Count; i++) {
			GiftData mygift = new GiftData();
			
			if(!HallInfo.instance.boxlistSort.ContainsKey((mylist1[i] as Hashtable)["pid"].ToString())) {
				continue;
			}
			ObjectUtils.copyValues(HallInfo.instance.boxlistSort[(mylist1[i] as Hashtable)["pid"].ToString()], mygift, null, false);
			mygift.fromObject(mylist1[i]);
			mygift.catename = catename;
			// Owned boxes have no deadline check and are kept only while amount is above 0.
			if(mygift.amount > 0) {
				HallInfo.instance.myboxlist.Add(mygift);
				HallInfo.instance.giftlist.Add(mygift);
				HallInfo.instance.myboxlistSort[mygift.upid] = mygift;
			}
		}
		// props[1] and props[2] are turned into SmileObj lists, each field mapped to the property
		// of the same name.
		ArrayList smileArrItem = (json["props"] as ArrayList)[1] as ArrayList;
		ArrayList giftArrItem = (json["props"] as ArrayList)[2] as ArrayList;
		HallInfo.instance.smileArr = ObjectUtils.replaceArrayItems<SmileObj>(smileArrItem, DataUtil.Hash(new object[] {"pid", "pid", "deadline", "deadline", "name", "name", "purpose", "purpose", "price", "price"}));
		HallInfo.instance.givegiftArr = ObjectUtils.replaceArrayItems<SmileObj>(giftArrItem, DataUtil.Hash(new object[] {"pid", "pid", "deadline", "deadline", "name", "name", "purpose", "purpose", "price", "price"}));
		ArrayList smilist = json["smile"] as ArrayList;
		// Each owned smile sets the deadline on every matching smileArr entry, so smiles never
		// owned keep the catalogue deadline.
		for(int i = 0; i < smilist.Count; i++) {
			Hashtable item = smilist[i] as Hashtable;
			for(int j = 0; j < HallInfo.instance.smileArr.size; j++) {
				if(HallInfo.instance.smileArr[j].pid == item["pid"].ToString()) {
					int time = int.Parse(item["deadline"].ToString());
					// An owned smile that has already expired gets deadline 0.
					if(time < HallInfo.instance.systime) {
						time = 0;
					}
					HallInfo.instance.smileArr[j].deadline = time;
				}
			}
		}
	}
	
	 public static void analyzePersonInfo(string personinfo)
	{
		Hashtable json=JsonExt.hashtableFromJson(personinfo);
	}

	public static void analyzeCoinsList(string coinsListStr)
	{
		ArrayList listArr = JsonExt.arrayListFromJson(coinsListStr);
		// Values are appended to coinsList without clearing it, so a second call adds them again.
		for(int i=0;i<listArr.Count;i++)
		{
			coinsList.Add(int.Parse(listArr[i].ToString()));
		}
		// Channels resolve their coin indexes only after the shared list is filled, so
		// channelsInfo must already hold them.
		for(int i=0;i<channelsInfo.Count;i++)
		{
			(channelsInfo[i] as ChannelInfo).handleCoinsList();
		}
	}

	public static void analyzeLabaData(string data)
	{
		Debuger.oLLog("analyzeLabaData--"+data);
		// Convert.ToInt64 throws on a non-numeric string and turns null into 0.
		long pond=System.Convert.ToInt64(data);
		HallInfo.instance.player.pond=pond;
	}
	public static int getCoinIndex(long coin)
	{
		// Linear search returning the first matching position, or -1 when the coin is absent.
		for(int i=0;i<coinsList.Count;i++)
		{
			if(coinsList[i]==coin)
			{
				return i;
			}
		}
		return -1;
	}

	public static void selectRoom(int sngid=0, int maxpos=0, long sb=0) {
		Debuger.oLLog("sngid:"+sngid+",maxpos:"+maxpos+",sb:"+sb);
		// Calling with all defaults means leaving the room: the current room moves to preRoomInfo
		// and its sngid becomes roomType; with no current room nothing changes.
		if(sngid==0&&maxpos==0&&sb==0)
		{
			if(HallInfo.instance.currentRoomInfo==null)
				return;
			HallInfo.instance.preRoomInfo=HallInfo.instance.currentRoomInfo;
			roomType = HallInfo.instance.preRoomInfo.sngid;
			HallInfo.instance.currentRoomInfo=null;
			Debuger.oLLog("HallInfo.instance.preRoomInfo--------->"+HallInfo.instance.preRoomInfo);
			return;
		}
		else {
			// Any other arguments select a room, and the result is null when no listed room
			// matches.
			HallInfo.instance.currentRoomInfo=RoomData.getRoomInfo(sngid,maxpos,sb);
			nowTableID=HallInfo.instance.currentRoomInfo;
		}
	}
	//得到相应的房间信息
	public static RoomInfo getRoomInfo(int sngid = 0, int maxpos = 0, long sb = 0)
	{
		bool isSngtType=isSng(sngid);
		
		BetterList<RoomInfo> listRoomInfos=getRoomList(sngid);
		for(int i=0;i<listRoomInfos.size;i++)
		{
			// SNG rooms match on sngid and maxPos alone, so getRoomInfo(3, 6) returns the first
			// listed SNG room with those values whatever its blind; other rooms also need the
			// small blind to match.
			if(isSngtType)
			{
				if(listRoomInfos[i].sngid == sngid&&listRoomInfos[i].maxPos == maxpos)
				{
					return listRoomInfos[i];
				}
			}
			else
			{
				if(listRoomInfos[i].sngid == sngid&&listRoomInfos[i].maxPos == maxpos&&listRoomInfos[i].smallBlind == sb)
				{
					return listRoomInfos[i];
				}
			}
		}
		return null;
	}




	
}

public class RoomServiceInfo{
	public string ipAddress;
	/// <summary>
	/// The -1 default is always replaced, since the only constructor assigns port.
	/// </summary>
	public int port=-1;
	
	public RoomServiceInfo(string inIPAddress,int inPort)
	{
		this.ipAddress=inIPAddress;
		this.port=inPort;
	}
}

public class ChannelInfo
{
	/// <summary>
	/// Coin values joined by '|', read by handleCoinsList.
	/// </summary>
	public string coinsListStr;
	public int minbosscoin;
	public string name;
	public string roomBase;
	public string roomID;
	public string tableName;
	
	public int lowBet;
	public int highBet;
	public int betLeast=-1;
	
	public int infoid   = -1;
	public int index    = -1;

	public int maxBuyIn = -1;
	public int minBuyIn = -1;
	public int maxBanker= -1;
	public int onlineMaxNum=-1;
	public int rID   = -1;
	public int tabeID= -1;

	public List<int> coinsIndexList=new List<int>();
	public List<long> coinsList=new List<long>();

	public ChannelInfo()
	{
	}

	/// <summary>
	/// "100|500|1000" appends 100, 500 and 1000 to coinsList and their positions in
	/// RoomData.coinsList to coinsIndexList, with -1 for any absent value; lists are appended, not
	/// cleared.
	/// </summary>
	public void handleCoinsList()
	{
		string[] coins=coinsListStr.Split('|');
		for(int i=0;i<coins.Length;i++)
		{
			long coin=long.Parse(coins[i]);
			coinsList.Add(coin);
			coinsIndexList.Add(RoomData.getCoinIndex(coin));
		}
	}
}
