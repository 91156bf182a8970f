/*
 * Builds the friend list in a UIGrid. Start registers the static instances and calls
 * GetFriendList. That reuses the cached response in friendListStr if there is one, and otherwise
 * fetches friendlist.php, caches and parses the reply, then calls processList. processList
 * destroys the old items and calls show, which creates or reuses one FP_FriendItem per friend,
 * binds them in friendlist order and adds the single add-friend item. show then schedules a grid
 * reposition and opens the info panel for the first friend. toRefreshFriend lays the rows out
 * again by hand, with online friends first.
 */
using UnityEngine;
using System;
using GardeVio;

public class FriendAndMemberPanel : MonoBehaviour {
	
	const int friendListTag = 1;
	
	public UIGrid grid;
	
	public static FriendAndMemberPanel _friendandmemeber;

	public enum FriendOrMemberType
	{
		FriendListType,
		MemberListType
	}
	
	/// <summary>
	/// Rows in the same order as HallInfo.instance.friendlist; setItemProp binds gameObj[i] to
	/// friendlist[i].
	/// </summary>
	public BetterList<GameObject> itemPrefabs = new BetterList<GameObject>();
	
	public BetterList<GameObject> gameObj=new BetterList<GameObject>();

	/// <summary>
	/// Scratch lists that toRefreshFriend refills on every call.
	/// </summary>
	private BetterList<GameObject> onLine = new BetterList<GameObject>();
	private BetterList<GameObject> offLine = new BetterList<GameObject>();
	
	public static FriendAndMemberPanel onlyone;

	/// <summary>
	/// The cached friend-list reply; while it is not null, GetFriendList sends no request.
	/// </summary>
	public static object friendListStr;
	public static bool friendInit=false;
	
	// Use this for initialization
	void Start () {
		onlyone = this;
		_friendandmemeber=this;
		GetFriendList();
	}

	
	void OnDestroy(){
		onlyone = null;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void TacticsClick(){
		FPanelHelper.loadSource("personTablePrefab",transform.parent.parent.parent.parent.parent);
	}
	
	public void showfriendlist()
	{
		
		if(gameObj.size != 0){
			// Items are reused only when their count equals the friend count; otherwise they are
			// all rebuilt.
			if(gameObj.size == HallInfo.instance.friendlist.size){
				setItemProp();
			}else{
				for (int i = 0; i < gameObj.size; i++) Destroy(gameObj[i]);
				gameObj.Clear();
				toInitFriendItem();
				setItemProp();
			}
		}else{
			toInitFriendItem();
			setItemProp();
		}
	}
	
	public void show(FriendOrMemberType _type)
	{
		switch (_type)
		{
			case FriendOrMemberType.FriendListType:
				
				Destroy(GameObject.Find("FriendInfo"));
				Destroy(GameObject.Find("addfriend"));
				
				// With no friends, only the add-friend item is shown, and the method returns
				// before gameObj[0] is used below.
				if(HallInfo.instance.friendlist.size == 0)
				{
					for (int i = 0; i < gameObj.size; i++) Destroy(gameObj[i]);
					gameObj.Clear();
					addFriendprefab();
					return;
				}
				
				if(gameObj.size != 0){
					if(gameObj.size == HallInfo.instance.friendlist.size){
						setItemProp();
					}else{
						for (int i = 0; i < gameObj.size; i++) Destroy(gameObj[i]);
						gameObj.Clear();
						toInitFriendItem();
						setItemProp();
					}
				}else{
					toInitFriendItem();
					setItemProp();
				}
				
				
				addFriendprefab();
				// The reposition runs through FrameDelayCall, with a delay argument of 1, rather
				// than immediately.
				FrameDelayCall.Add(new FrameDelayCall.DelayCall(reflesh),1,this,true);
				gameObj[0].GetComponent<FPanelFriendItemValue>().backpic.SetActive(true);
				if(HallInfo.instance.friendlist.size != 0)
					toSetFrienInfo(HallInfo.instance.friendlist[0].username);
				
				break;
			case FriendOrMemberType.MemberListType:
				
				break;
		}
	}
	
	public GameObject toSetFrienInfo(string name)
	{
		GameObject info = FPanelHelper.loadSource("friendinfoPrefab",GameObject.Find("TopRankFriend").transform);
		info.name = "FriendInfo";
		info.GetComponent<FPMyFriendInfoDr>().setPanelInfo(name);
		Vector3 v = info.transform.localPosition;
		// Keeps x and y and sets only z.
		info.transform.localPosition = new Vector3(v.x,v.y,-5.3f);
		return info;
	}
	
	void setItemProp()
	{
		// Without online data the sort is put off through FrameDelayCall.AddTime, and the binding
		// below uses the current order.
		if(HallInfo.instance.lineList != null){
			SortFriendList();
		}else{
			FrameDelayCall.AddTime(delegate {
				SortFriendList();
			},3,null);
		}
		
		friendInit = true;
		for (int i = 0; i<gameObj.size; i++) 
		{
			gameObj[i].name = HallInfo.instance.friendlist[i].username;
			
			gameObj[i].transform.parent = gameObject.transform;	
			
			gameObj[i].GetComponent<FPanelFriendItemValue>().setFriendList(HallInfo.instance.friendlist[i]);
			
			gameObj[i].transform.localPosition = Vector3.zero;
			
			gameObj[i].transform.localScale = Vector3.one;
		}
	}
	
	private void SortFriendList()
	{
		if(HallInfo.instance.lineList == null) return;
		BetterList<FPMyFriend> onlineFriends = new BetterList<FPMyFriend>();
		BetterList<FPMyFriend> offlineFriends = new BetterList<FPMyFriend>();
		for (int i = 0; i < HallInfo.instance.friendlist.size; i++) {
			FPMyFriend friend = HallInfo.instance.friendlist[i];
			// A friend counts as online when its uid is a key of lineList.
			if(HallInfo.instance.lineList.ContainsKey(friend.uid)){
				onlineFriends.Add(friend);
			}else{
				offlineFriends.Add(friend);
			}
		}
		
		HallInfo.instance.friendlist.Clear();
		
		for (int i = 0; i < onlineFriends.size;i++){
			HallInfo.instance.friendlist.Add(onlineFriends[i]);
		}
		
		for (int i = 0; i < offlineFriends.size;i++){
			HallInfo.instance.friendlist.Add(offlineFriends[i]);
		}
	}
	
	void toInitFriendItem()
	{
		for (int i=0; i<HallInfo.instance.friendlist.size; i++) 
		{
			// Creates one row per friend; setItemProp then parents and binds these rows.
			GameObject item = (GameObject)Instantiate (Resources.Load("FP_FriendItem"));

			gameObj.Add(item);
		}
	}
	
	public void addFriendprefab(){
		foreach (Transform child in grid.transform) {
			// "zzzzzz" marks the add-friend item; any existing one is removed so there is only
			// one.
			if(child.name == "zzzzzz"){
				Destroy(child.gameObject);
			}
		}
		GameObject addFriend = FPanelHelper.loadSource2("FP_FriendItem",this.transform);
		addFriend.name = "zzzzzz";
		addFriend.GetComponent<FPanelFriendItemValue>().setAddFriendPrefab();
	}
	
	public void toDeleteFriend(string userName)
	{
		// Only the first grid child whose name matches the username is destroyed; friendlist and
		// gameObj are left unchanged.
		foreach (Transform child in grid.transform) {
			if(child.name == userName){
				Destroy(child.gameObject);
				break;
			}
		}
		reflesh();
	}
	
	public void toRefreshFriend()
	{
		onLine.Clear();
		offLine.Clear();
		foreach (Transform child in grid.transform) {
			// The add-friend item is skipped; when lineList is null, every friend is counted as
			// online.
			if(child.name != "zzzzzz"){
				FPanelFriendItemValue item = child.GetComponent<FPanelFriendItemValue>();
				item.toSetLineLabelReFresh();
				FPMyFriend friend = item.friendInfo;
				if(HallInfo.instance.lineList != null && !HallInfo.instance.lineList.ContainsKey(friend.uid)){
					offLine.Add(child.gameObject);
				}else{
					onLine.Add(child.gameObject);
				}
			}
		}
		// Rows go downward one cell at a time: with cellHeight 100 and two online friends, the
		// online rows sit at y 0 and -100 and the first offline row at -200.
		float rowStep = -grid.cellHeight;
		for (int i = 0; i < onLine.size; i++)
		{
			Vector3 v = onLine[i].transform.localPosition;
			v.y = i * rowStep;
			onLine[i].transform.localPosition = v;
		}
		for (int i = 0; i < offLine.size; i++)
		{
			Vector3 v = offLine[i].transform.localPosition;
			v.y = (i + onLine.size) * rowStep;
			offLine[i].transform.localPosition = v;
		}
	}
	
	public void reflesh()
	{
		grid.repositionNow = true;
	}
	
	public void processList()
	{
		if(gameObj.size != 0)
		{
			for(int i = 0 ; i < gameObj.size ; i ++)
			{
				Destroy(gameObj[i]);
			}
			gameObj.Clear();
			Destroy( GameObject.Find("addfriend"));
			
		}
		show(FriendOrMemberType.FriendListType);
	}
	
	static void requestSuccessed(object responeStr)
	{
		// Cached before parsing, so a later GetFriendList reuses this reply without sending a
		// request.
		friendListStr = responeStr;
		RoomData.analyzeFriendInfo(responeStr as string);
		// If the panel has already been destroyed, the data is parsed but no UI is built.
		if(onlyone != null)
		{
			onlyone.processList();
		}
	}
	
	public static void GetFriendList()
	{ 
		// A cached reply means an instance that is still alive is rebuilt at once, and no request
		// is sent.
		if(friendListStr != null){
			if(onlyone != null){
				onlyone.processList();
			}
			return;
		}
		string url = Configs.HttpServerUrl+"/main/friendlist.php?rand="+FPDateUtils.getTimeStamp(System.DateTime.Now)+"&"+"sessionKey="+UserData.sessionKey;
		Debuger.oLLog("________friendList.php:"+Configs.HttpServerUrl+"/main/friendlist.php");
		BGHttpRequest.simpleRequest(requestSuccessed,BGHttpRequest.RequestType.TEXT,url);
	}
	
}
