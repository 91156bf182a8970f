/*
 * Runs the gift and prop panel for one target user and handles the server replies about gifts and
 * boxes. Init groups HallInfo's giftlist and boxlist entries into category buttons by category
 * name, and OnSelectCate fills a reused pool of item slots for the chosen category. OnItemClick
 * turns a click into a socket request: use an owned box, switch an owned gift, buy for oneself, or
 * send to username. The static handlers (buyGiftSuccess, toBuyBox, toUserBox, changeGiftSuccess)
 * update the shared HallInfo lists and player golds. When a panel is reachable through the static
 * onlyone they add to its categories, fly an icon or close it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiftPanelController : MonoBehaviour
{
	public UIGrid cateGrid;
	public UIGrid itemGrid;
	/// <summary>
	/// Categories in creation order; a category's index here is the number saved in lastSelectCate.
	/// </summary>
	private List<GiftCateObj> cateNames = new List<GiftCateObj>();	
	/// <summary>
	/// Category name to category object, so entries with the same name from either list share one
	/// button.
	/// </summary>
	public Dictionary<string, GiftCateObj> giftCateSort = new Dictionary<string, GiftCateObj>();
	static GameObject cateBtnPerfab;
	static GameObject itemPerfab;
	static GameObject perfab;
	public GameObject BabolatTankPRE;
	private Vector3 cachedTrans;
	private Vector4 cachedClip;	
	/// <summary>
	/// Category buttons in creation order; on the viewer's own panel index 0 is the mygift button,
	/// which Fly uses as its landing point.
	/// </summary>
	BetterList<GiftCateBtn> cates = new BetterList<GiftCateBtn>();
	/// <summary>
	/// Pool of item slots shared by all categories; slots are created on demand and hidden rather
	/// than destroyed.
	/// </summary>
	BetterList<GiftItem> items = new BetterList<GiftItem>();
	public string username;
	
	/// <summary>
	/// Set in Start to the latest panel; the static reply handlers reach the open panel through
	/// this.
	/// </summary>
	public static GiftPanelController onlyone = null;

	void Start ()
	{
		DepthManager.SET_FLOAT(gameObject);
		onlyone = this;
		// The prefabs are static, so they load once per process; the tank prefab goes into an
		// instance field here, so later panels load it lazily in InitBabolatTank.
		if (cateBtnPerfab == null) {
			cateBtnPerfab = Resources.Load ("Game/GiftCateBtn") as GameObject;
			itemPerfab = Resources.Load ("Game/GiftItem") as GameObject;
			toInitBobalatPRE();
		}
		// With no gift list yet, Init is left to ParseGiftList, which runs it on the live panel once
		// getGiftList returns.
		if (GardeVio.HallInfo.instance.giftlist != null && GardeVio.HallInfo.instance.giftlist.size > 0) {
			Init ();
			return;
		}
	}

	void toInitBobalatPRE(){
		BabolatTankPRE = Resources.Load ("BabolatTank/BabolatTankPRE") as GameObject;
	} 
		
	/// <summary>
	/// Parses the getGiftList response text through RoomData, then builds the live panel if one
	/// exists.
	/// </summary>
	static void ParseGiftList (object data)
	{
		RoomData.analyzeGiftInfo(data.ToString());
		if(onlyone != null) {
			onlyone.Init();
		}
	}
	
	public static void getGiftList ()
	{
		string reqstrHall = string.Empty;
		// The request carries the session key as the sk query parameter.
		reqstrHall = Configs.HttpServerUrl + "/main/purpose.php?sk=" + UserData.sessionKey;
		BGHttpRequest.simpleRequest (ParseGiftList,BGHttpRequest.RequestType.TEXT,reqstrHall);
	}
	
	private void OnDestroy ()
	{
		DepthManager.DEL_FLOAT(gameObject);
	}

	void Init ()
	{		
		// Saves the scroll panel's clip before any slots are added, so later ResetPosition calls
		// return to this default.
		itemGrid.transform.parent.GetComponent<UIDraggablePanel>().SaveDefaultClip();
		string mygift = Localization.Localize("mygift");
		// Only the viewer's own panel gets the mygift category, and it is created first so it sits
		// at index 0.
		if (username.Equals(GardeVio.HallInfo.instance.player.username)) {			
			GiftCateObj data = new GiftCateObj();
			data.cateName = mygift;						
			GameObject btn = FPanelHelper.toInitPrefab(cateBtnPerfab,cateGrid.transform);
			btn.GetComponent<GiftCateBtn>().data = data;
			UIEventListener.Get(btn).onClick = OnCateClick;
			cates.Add(btn.GetComponent<GiftCateBtn>());
			giftCateSort[mygift] = data;
			cateGrid.Reposition();
			cateNames.Add(data);
		}		
		for (int i = 0; i < GardeVio.HallInfo.instance.giftlist.size; i++) {
			GardeVio.GiftData gd = GardeVio.HallInfo.instance.giftlist[i];
			// On another user's panel, entries in the mygift category are skipped so the viewer's
			// owned items aren't offered there.
			if (!username.Equals(GardeVio.HallInfo.instance.player.username) && (mygift == gd.catename)) continue;
			if(gd.catename == null) continue;
			GiftCateObj cateobj;
			// The first entry with a new category name creates its button; later entries with that
			// name only join its items.
			if (giftCateSort.ContainsKey (gd.catename)) {
				cateobj = giftCateSort [gd.catename];
			} else {
				cateobj = new GiftCateObj ();
				cateobj.cateName = gd.catename;						
				GameObject btn = FPanelHelper.toInitPrefab(cateBtnPerfab,cateGrid.transform);
				btn.GetComponent<GiftCateBtn>().data = cateobj;
				UIEventListener.Get(btn).onClick = OnCateClick;
				cates.Add(btn.GetComponent<GiftCateBtn>());
				giftCateSort[gd.catename] = cateobj;
				cateNames.Add(cateobj);
				cateGrid.Reposition();
			}			
			cateobj.items.Add (gd);
		}
		// Boxes go through the same grouping into the same dictionary, so a box and a gift with
		// one category name share one button.
		for (int i = 0; i < GardeVio.HallInfo.instance.boxlist.size; i++) {
			GardeVio.GiftData gd = GardeVio.HallInfo.instance.boxlist[i];
			if (!username.Equals(GardeVio.HallInfo.instance.player.username) && (mygift == gd.catename)) continue;
			if(gd.catename == null) continue;
			GiftCateObj cateobj;
			if (giftCateSort.ContainsKey (gd.catename)) {
				cateobj = giftCateSort [gd.catename];
			} else {
				cateobj = new GiftCateObj ();
				cateobj.cateName = gd.catename;						
				GameObject btn = FPanelHelper.toInitPrefab(cateBtnPerfab,cateGrid.transform);
				btn.GetComponent<GiftCateBtn>().data = cateobj;
				UIEventListener.Get(btn).onClick = OnCateClick;
				cates.Add(btn.GetComponent<GiftCateBtn>());
				giftCateSort[gd.catename] = cateobj;
				cateNames.Add(cateobj);
				cateGrid.Reposition();
			}			
			cateobj.items.Add (gd);
		}
		
		Debuger.oLLog(GardeVio.HallInfo.instance.giftlist.size);

		// Restores the saved index, clamped to the last category when there are fewer now, e.g.
		// saved 5 with 3 categories opens index 2.
		if (lastSelectCate > -1) {
			if (lastSelectCate >= cateNames.Count) {
				OnSelectCate(cateNames[cateNames.Count-1]);
			}else{
				OnSelectCate (cateNames [lastSelectCate]);
			}			
		} else {
			// With no saved choice, opens mygift when it has items, otherwise the category of the
			// first giftlist entry.
			if (!giftCateSort.ContainsKey (mygift) || giftCateSort [mygift].items.size == 0) {
                    
				OnSelectCate (giftCateSort [GardeVio.HallInfo.instance.giftlist [0].catename]);
			} else {
				OnSelectCate (giftCateSort [mygift]);
			}
		}		
	}

	/// <summary>
	/// Stored in PlayerPrefs, so it persists across panels and sessions; -1 means nothing was
	/// chosen yet.
	/// </summary>
	public static int lastSelectCate{
		get{return PlayerPrefs.GetInt("lastSelectCate",-1);}
		set{PlayerPrefs.SetInt("lastSelectCate",value);}
	}
	void OnSelectCate (GiftCateObj cate)
	{
		// Saves the chosen category's index so the next Init can reopen it.
		lastSelectCate = cateNames.IndexOf(cate);
		for (int i = 0; i < cates.size; i++) {
			cates [i].state = (cates [i].data == cate);
		}
		// Walks the larger of the category size and the pool size so every slot is either filled
		// or hidden, e.g. 3 items with 5 slots fills 0–2 and hides 3–4, and 7 items with 5 slots
		// creates 2 new slots.
		int count = Mathf.Max (cate.items.size, items.size);
		for (int i = 0; i < cate.items.size; i++) {
			GardeVio.GiftData gd = cate.items[i];
		}
		for(int i = 0;i < count;i++){
			if(i >= items.size){
				GameObject go = FPanelHelper.toInitPrefab(itemPerfab,itemGrid.transform);
				items.Add(go.GetComponent<GiftItem>());
				UIEventListener.Get(items[i].gameObject).onClick = OnItemClick;				
			}
			if(i < cate.items.size){
				items[i].gameObject.SetActive(true);
				items[i].data = cate.items[i];	
			}else{
				items[i].gameObject.SetActive(false);
			}
		}		
		itemGrid.repositionNow = true;
		// Scrolls the list back to its saved default position after a category change.
		itemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
	}		
	
	void OnItemClick (GameObject go)
	{
		GardeVio.GiftData data = go.GetComponent<GiftItem> ().data;
		// An entry with a upid other than "0" is one the player already owns, so a click uses or
		// switches it instead of buying.
		if (data.upid != null && !data.upid.Equals("0")) {
			// The tank prop spawns its scene object before the use request goes out; other owned
			// gifts are switched in.
			if(BabolatTank.babolatId.Equals(data.pid)){
				InitBabolatTank(GardeVio.HallInfo.instance.player.username);
				THSocketHandler.onlyone.sendUseBox(data.upid);
				
			}else{
				THSocketHandler.onlyone.sendChangeGift(data.upid);
			}			
			onlyone.CloseButton();
		} else {
			// Only golds not committed as room chips count, e.g. 1000 golds with 800 in the room
			// leaves 200, which blocks a price of 300.
			if (GardeVio.HallInfo.instance.player.golds - GardeVio.HallInfo.instance.player.roomchip < data.price) {
				FPAlert.show(FPanelHelper.mAnchor.gameObject,"success",FPAlert.AlertStyle.Message,Localization.instance.Get("littleChip"),true,false);
				return;
			}
			// Buying the tank for oneself uses its own request; every other purchase is sent as a
			// gift to username, which may be the viewer.
			if( username == GardeVio.HallInfo.instance.player.username && data.pid == BabolatTank.babolatId)
			{
				THSocketHandler.onlyone.sendSelfBuy(data.pid);
			}else{
				THSocketHandler.onlyone.sendGift (data.pid, username);
			}				
			// The panel stays open on a self purchase, where buyGiftSuccess plays the fly
			// animation into it.
			if (username != GardeVio.HallInfo.instance.player.username)
				CloseButton ();
		}
	}
	
	private void InitBabolatTank(string userName){
		if(BabolatTankPRE == null){
			toInitBobalatPRE();
		}
		// Spawns the tank under the anchor's parent instead of inside this panel.
		GameObject babolatObj = FPanelHelper.toInitPrefab (BabolatTankPRE,FPanelHelper.mAnchor.parent);
	}
	void OnCateClick (GameObject go)
	{
		OnSelectCate(go.GetComponent<GiftCateBtn>().data );
	}
	private void CloseButton()
	{
		
		try {
			
			Destroy (gameObject);
		} catch {
			Debuger.oLLog ("_____closeButton fail");
		}	
	
	}
	
	
	/// <summary>
	/// Closes this panel and opens the chip shop, which toTipBuyChips uses as its confirm action.
	/// </summary>
	public void shopClick ()
	{		
		CloseButton();		
		FPanelHelper.createNewPanel ("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
	}	
	
	/// <summary>
	/// With no username the panel opens on the viewer, which enables the mygift category; username
	/// is set here before Start runs Init.
	/// </summary>
	public static void loadGIft(string username = null){
		if (username == null)
			username = GardeVio.HallInfo.instance.player.username;
	    GameObject go = FPanelHelper.loadSource ("Game/GiftPanel",FPanelHelper.mAnchor.parent);		
		GiftPanelController controller = go.GetComponent<GiftPanelController> ();
		controller.username = username;		
	}

	public static void buyGiftSuccess (string data)
	{		
		Debuger.oLLog ("_______#:" + data);
		// A reply with result "0" is a successful purchase; any other result opens the buy-chips
		// prompt.
		Hashtable reply = JsonExt.hashtableFromJson (data);
		if (reply ["result"].ToString () == "0") {
			GardeVio.GiftData gift = GardeVio.HallInfo.instance.giftlistSort [reply ["pid"].ToString ()];
			// The viewer paid when fid matches their uid, and only then is the reply's price
			// deducted from golds.
			bool meBuy = reply ["fid"].ToString ().Equals (GardeVio.HallInfo.instance.player.uid.ToString ());
			if (meBuy) {
				gift.price = (int)((double)reply ["price"]);
				GardeVio.HallInfo.instance.player.golds -= gift.price;
			}
			// When the viewer is the recipient, the gift is recorded as owned: an existing upid is
			// reused, otherwise a copy with the reply's upid is added to mygift, giftlist,
			// myGiftlistSort and the live panel's mygift category.
			if (reply ["tun"].ToString ().Equals (GardeVio.HallInfo.instance.player.username)) {
				GardeVio.GiftData owned;
				if (GardeVio.HallInfo.instance.myGiftlistSort.ContainsKey(reply ["upid"].ToString ())) {				
					owned = GardeVio.HallInfo.instance.myGiftlistSort[reply ["upid"].ToString ()];
					// A repeat gift from someone else gets an automatic thank-you chat.
					if (!meBuy)
						THSocketHandler.onlyone.sendChat ("Thank you");
				} else {
					owned = new GardeVio.GiftData ();
					ObjectUtils.copyValues (gift, owned);				
					string mygift = Localization.Localize ("mygift");
					owned.upid = reply ["upid"].ToString ();
					owned.catename = mygift;
					GardeVio.HallInfo.instance.mygift.Add (owned);
					GardeVio.HallInfo.instance.giftlist.Add(owned);
					GardeVio.HallInfo.instance.myGiftlistSort [owned.upid] = owned;
					if (onlyone != null && onlyone.giftCateSort.ContainsKey (mygift)) {
						onlyone.giftCateSort [mygift].items.Add (owned);
					}
				}
				// The delgift request is sent without a callback, so its response is ignored.
				BGHttpRequest.simpleRequest (null, BGHttpRequest.RequestType.TEXT, 
				                             Configs.HttpServerUrl + "/main/purpose.php?ac=drop&cmd=delgift&sk=" + UserData.sessionKey);
				owned.deadline = (int)((double)reply ["deadline"]);
				if (onlyone != null) {
					// The buyer sees the bought item's slot icon fly to the first category button;
					// a gift from someone else closes the open panel.
					if (meBuy) {
						for (int i = 0; i < onlyone.items.size; i++) {
							if (onlyone.items [i].data.pid == gift.pid) {
								Fly(gift.pid, onlyone.items [i].icon.transform.position, onlyone.cates [0].transform.position,onlyone.transform);
								break;
							}
						}
					} else {
						onlyone.CloseButton ();						
					}
				}
			}
		}else{
			toTipBuyChips();
		}
	}
	public static void toNoticePHP(){		
		// Sends the delbox request without a callback; the logged URL omits the session key.
		string url = Configs.HttpServerUrl + "/main/purpose.php?ac=drop&cmd=delbox&sk=" + UserData.sessionKey ;
		Debuger.oLLog(Configs.HttpServerUrl + "/main/purpose.php?ac=drop&cmd=delbox");
		BGHttpRequest.simpleRequest (null, BGHttpRequest.RequestType.TEXT, url);			
	}
	/// <summary>
	/// 购买成功后调用，包含道具与宝箱消息
	/// </summary>
	/// <param name="msgBody">Message body.</param>
	public static void toBuyBox(string msgBody){
		Hashtable reply = JsonExt.hashtableFromJson (msgBody);
		// result 0 is success, 1 means too few chips, and anything else shows a failure message.
		int result = int.Parse (reply ["result"].ToString ());
		if(result == 0){
			long price = long.Parse(reply["price"].ToString());
			toNoticePHP();
			GardeVio.HallInfo.instance.player.golds -= price;
			GardeVio.GiftData data = GardeVio.HallInfo.instance.boxlistSort[reply["pid"].ToString()];
			GardeVio.GiftData owned;
			// Buying a box already held raises its amount; a new box becomes an owned copy with
			// amount 1, filed under mygift.
			if (GardeVio.HallInfo.instance.myboxlistSort.ContainsKey(reply["upid"].ToString())) {
				
				owned = GardeVio.HallInfo.instance.myboxlistSort[reply["upid"].ToString()];
				owned.amount ++;
				Debuger.oLLog("________amount:"+owned.amount);
				GardeVio.HallInfo.instance.myboxlistSort[reply["upid"].ToString()] = owned;
			}else{
				owned = new GardeVio.GiftData();
				ObjectUtils.copyValues(data,owned);				
				string mygift = Localization.Localize ("mygift");
				owned.upid = reply["upid"].ToString();
				owned.catename = mygift;					
				
				owned.amount = 1;
				GardeVio.HallInfo.instance.myboxlist.Add(owned);
				if(!GardeVio.HallInfo.instance.giftlist.Contains(owned))
					GardeVio.HallInfo.instance.giftlist.Add(owned);
				GardeVio.HallInfo.instance.myboxlistSort[owned.upid] = owned;
				if(onlyone != null){
					onlyone.giftCateSort [mygift].items.Add (owned);
				}
			}
		
			// Flies the bought box's slot icon to the first category button when the panel is
			// open.
			if(onlyone != null){
				for (int i = 0; i < onlyone.items.size; i++) {
						if (onlyone.items [i].data.pid == data.pid) {
							Fly(data.pid, onlyone.items [i].icon.transform.position, onlyone.cates [0].transform.position,onlyone.transform);
							break;
						}
				}
			}

		}else if(result == 1){
			toTipBuyChips();
		}else{
			GameMessageShowBoard.showBoard(Localization.instance.Get("OperationFail"),-100f);
		}
	}
	/// <summary>
	/// 使用道具
	/// </summary>
	/// <param name="msgBody">Message body.</param>
	public static void toUserBox(string msgBody){
		Debuger.oLLog("___BOX_____#:" + msgBody);
		Hashtable reply = JsonExt.hashtableFromJson (msgBody);
		int result = int.Parse (reply ["result"].ToString ());
		int amount = 0;
		// Results 1 and 2 mean the box was used; un is the user who used it.
		if(result == 1 || result == 2){
			//使用成功
			string un = reply["un"].ToString();
			string upid = reply["upid"].ToString();
			if(un == GardeVio.HallInfo.instance.player.username){//区分是自己使用还是其他人使用			
				// amount is the remaining count reported by the server; at 0 the box leaves
				// myboxlistSort and the first giftlist entry with its pid is removed.
				amount = int.Parse(reply["amount"].ToString());
				string pid_ = string.Empty;
				if(reply.ContainsKey("pid")){
					pid_ = reply["pid"].ToString();
				}
				toNoticePHP();
				if(GardeVio.HallInfo.instance.myboxlistSort.ContainsKey(reply["upid"].ToString())){
					GardeVio.HallInfo.instance.myboxlistSort[reply["upid"].ToString()].amount = amount;
					if(amount == 0)
					{
						GardeVio.HallInfo.instance.myboxlistSort.Remove(reply["upid"].ToString());
						if(pid_ != string.Empty){
							for (int i = 0; i < GardeVio.HallInfo.instance.giftlist.size; i++) {
								GardeVio.GiftData gd = GardeVio.HallInfo.instance.giftlist[i];
								if(gd.pid == pid_){
									GardeVio.HallInfo.instance.giftlist.Remove(gd);
									break;
								}
							}
						}
					}
				}				
				// For the tank box the whole reply is handed to the tank object.
				if(un == GardeVio.HallInfo.instance.player.username && BabolatTank.babolatId==pid_){
					BabolatTank.onlyOne.result = msgBody;
				}
			}else{
				string bpid = reply["bpid"].ToString();
				// When another seated player uses the kiss prop, their seat plays the prop
				// animation.
				if(bpid.Equals(BabolatTank.kissID) && RoomPlayersManager.onlyone.playerSort.ContainsKey(un)){
					RoomPlayersManager.onlyone.animationProp(RoomPlayersManager.onlyone.playerSort[un]);
				}
			}
		}else if(result == -1) {			
			FPAlert.show(FPanelHelper.mAnchor.gameObject,"success",FPAlert.AlertStyle.Message,Localization.instance.Get("babolatTank_little"),true,false);
			BabolatTank.onlyOne.toDestroyBabolatTank();
		}else{
			GameMessageShowBoard.showBoard(Localization.instance.Get("OperationFail"),-100f);
			BabolatTank.onlyOne.toDestroyBabolatTank();
		}
	}	
	/// <summary>
	/// 根据自己宝箱的ID获取对应的道具ID
	/// </summary>
	/// <param name="upid">Upid.</param>
	public static string toGetPid(string upid){
		// Linear search of boxlist by upid; returns an empty string when no entry matches.
		string pid = string.Empty;
		Debuger.oLLog("_________@#COunt:" + GardeVio.HallInfo.instance.boxlist.size);
		for (int i = 0; i < GardeVio.HallInfo.instance.boxlist.size; i++) {
			GardeVio.GiftData gd = GardeVio.HallInfo.instance.boxlist[i];
			Debuger.oLLog("________S:"+gd.upid +"_____upid:"+upid);
			if(upid == gd.upid){
				pid = gd.pid;
				break;
			}
		}
		return pid;
	}

	public static void toTipBuyChips(){
		FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.Localize ("nomoneyNotice"), false, true).sureCallBack = onlyone.shopClick;		
	}
	
	/// <summary>
	/// Flies a temporary copy of an item icon from one world position to another, then fades it out
	/// and destroys it.
	/// </summary>
	public static void Fly (string pid,Vector3 frompos, Vector3 topos,Transform parent,bool isme = false)
	{
		UITexture icon = NGUITools.AddChild<UITexture> (parent.gameObject);
		icon.gameObject.AddComponent<GiftItem>();
		icon.GetComponent<GiftItem>().icon = icon;
		// Looks the pid up among gifts first, then boxes; the pid must be in one of the two.
		if(GardeVio.HallInfo.instance.giftlistSort.ContainsKey(pid)){
			icon.GetComponent<GiftItem>().data = GardeVio.HallInfo.instance.giftlistSort [pid];
		}else{
			icon.GetComponent<GiftItem>().data = GardeVio.HallInfo.instance.boxlistSort[pid];
		}				
		icon.transform.localPosition = new Vector3(0,0,-10);
		// Both ends take the icon's own z so the move stays in its depth plane.
		frompos.z = icon.transform.position.z;
		topos.z = icon.transform.position.z;
		icon.gameObject.SetActive (false);
		// The icon stays hidden for one frame, then moves for 1 s, fades over 0.5 s after a 1 s
		// delay, and is destroyed at 1.5 s.
		FrameDelayCall.Add (()=>{
			icon.gameObject.SetActive (true);			
			icon.transform.position = frompos;
			// World-space mode so the world positions passed in are used as-is.
			iTween.Defaults.isLocal = false;
			iTween.MoveTo (icon.gameObject, iTween.Hash ("position", 
                                                         topos,
                                                         "time", 1f,
			                                             "easetype", iTween.EaseType.easeInOutQuart));
			TweenAlpha ta = TweenAlpha.Begin(icon.gameObject,0.5f,0);			
			ta.delay = 1f;
			FrameDelayCall.AddTime(
				()=> {
					Destroy(icon.gameObject);
				},1.5f,ta
			);			
		},1);			
	}

	static void onFinishFly (UITweener tw)
	{
		Destroy(tw.gameObject);
	}
	
	
	/// <summary>
	/// 切换道具成功
	/// </summary>
	/// <param name="data">backValue</param>
    public static void changeGiftSuccess(string data)
    {
        Hashtable reply = JsonExt.hashtableFromJson(data); 
        // Only result "1" is handled; tun is the recipient and fun the sender.
        if (reply["result"].ToString().Equals("1"))
        {
			GardeVio.Player target = RoomPlayersManager.onlyone.GetPlayer (reply ["tun"].ToString ());
			GardeVio.Player from = RoomPlayersManager.onlyone.GetPlayer (reply ["fun"].ToString ());
			// Nothing happens unless the recipient is found and seated at a position above 0.
			if(target == null || target.pos <= 0) return;
			target.gift = reply ["pid"].ToString ();
			if (from != target) {
				Debuger.oLLog ("________changeGiftSuccess");
				SoundsManager.NOTICE ();
				Vector3 fromv;	
				// The flight starts at the sender's seat, or at the world origin when the sender
				// has no seat.
				if(from != null && RoomPlayersManager.SeatList.ContainsKey(from.pos)){
					fromv = RoomPlayersManager.SeatList[from.pos].transform.position;
				}else{
					fromv = Vector3.zero;
				}
				if (RoomPlayersManager.SeatList.ContainsKey(target.pos)) {
					Vector3 topos = RoomPlayersManager.SeatList[target.pos].giftBtn.transform.position;
					Fly (target.gift, fromv, topos, GameObject.Find ("AnimationPanel").transform, false);
					// The seat shows the new gift after the 1 s flight, and only if the recipient
					// is still seated.
					FrameDelayCall.AddTime (() => {
						if (RoomPlayersManager.SeatList.ContainsKey (target.pos)) {
							RoomPlayersManager.SeatList [target.pos].showGift ();
						}
					},1f,RoomPlayersManager.onlyone);
				}
			} else {
				if (RoomPlayersManager.SeatList.ContainsKey(target.pos)) {
					RoomPlayersManager.SeatList[target.pos].showGift();
				}
			}
        }
    }
}
