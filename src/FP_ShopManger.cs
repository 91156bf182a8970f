/*
 * Runs the shop panel. Awake keeps the first instance in Instance, and Start shows the loading
 * overlay, wires the tab listeners and asks getListData for the shop list. That list string is
 * cached in FPanelData.shopPayListString and, together with the platform product list in
 * FPanelData.shopItemList, drives toInitChipItem. toInitChipItem builds or reuses one grid item
 * per product and hides the overlay. Tab clicks swap the visible panel by index, and the VIP tab
 * parses "props" from the cached string. Prepaid card numbers go to a paycard request, whose JSON
 * reply is shown in an alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FP_ShopManger : MonoBehaviour
{  
    /// 商品购买
    private const int FPBuyREQTag = 0x1;
		
	public GameObject freeChipBtn;
	public GameObject buyChipBtn;
	public GameObject Mark;
	public GameObject prepaidCardBtn;
	public UILabel cardPD_value;
	
	public GameObject prepaidObj;  // 充-值-卡-面-板
	
    private BetterList<FPBuyItemDr> buyitems = new BetterList<FPBuyItemDr>();
	/// <summary>
	/// Item components built by toInitChipItem. While it holds any entry, toDelayInitChipItem does
	/// nothing, and ToClearGrid empties it.
	/// </summary>
	private BetterList<FPBuyBaiduItemDr> buyitems_baidu = new BetterList<FPBuyBaiduItemDr>();
	public  FP_ShopItem[] items;
    public  GameObject grid;
	public UISprite loading;
	public Transform vipInfoContral;
		

		
	/// <summary>
	/// Static prefab cache shared by both list parsers. The first path loaded stays for every later
	/// call, from either method.
	/// </summary>
	private static GameObject itemPerfab;

	private static Dictionary<string, int> ds;

	private static HttpRequestCallBack du;

	/// <summary>
	/// The first instance to wake keeps this. reloadData uses it to send a fresh list into that
	/// panel.
	/// </summary>
	public static FP_ShopManger Instance = null;
	public UIEventListener loadingParent;
	public SelfInfoPanel selfInfo; 
	/// <summary>
	/// Parallel to showpanel: index i is both the tab button and the panel it shows, matching the
	/// indexes used in showCurrentPanel.
	/// </summary>
	public UIEventListener[] listeners = new UIEventListener[5];
	public GameObject[] showpanel = new GameObject[5];
	/// <summary>
	/// -1 means no tab is selected yet, so the first showCurrentPanel(0) has nothing to switch off.
	/// </summary>
	public int currentIndex = -1;
    void Awake()
    {
		if(Instance == null){
			Instance = this;
		}

        // Clicking the overlay hides it by hand. OnDestroy removes this handler.
        loadingParent.onClick += hideLoading;
    }

    // Use this for initialization
    void Start ()
    {
        if (loadingParent.gameObject != null)
        {
            loadingParent.gameObject.SetActive(true);
        }

		freeChipBtn.SetActive(false);

		CyradorStat.setPoint("BuyPanel", "open", "游戏操作");

		// Every tab routes to buttlisteners, which tells the tabs apart by GameObject name.
		for (int i=0; i<listeners.Length; i++) {
			
			listeners[i].onClick += buttlisteners;
		}
			
        initBtnPos();
		
		// With the list already cached, getListData calls getDataBack before this line returns.
		// Otherwise it calls back when the responses arrive.
		getListData(new HttpRequestCallBack(getDataBack));
        
		showCurrentPanel(0);

    }


    private void hideLoading(GameObject obj)
    {
        if (loadingParent.gameObject != null)
        {
            loadingParent.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Picks the panel from the clicked object's name. The VIP tab also builds its items from the
	/// cached list string each time it is opened.
	/// </summary>
	public void buttlisteners(GameObject obj) {
		
		switch (obj.name) {
			
		case "buyStoneButton":
			
					showCurrentPanel (0);
			
			break;
		case "buychipButton ":
				if(ExchangeChipPanel.intance){

				ExchangeChipPanel.intance.resetData();
				}
			showCurrentPanel(1);
			break;
		case "buyVIPButton":
			
			showCurrentPanel (2);
			analyzBuyVipList(FPanelData.shopPayListString);
			break;
		case "buyprizeButton ":
			
			showCurrentPanel (3);
			
			showpanel[3].transform.FindChild("Label").GetComponent<UILabel>().text = Localization.instance.Get("exchangegift");
			
			break;
			
		case "myitemsButton ":
			showCurrentPanel (4);
			break;
		}
	}

	/// <summary>
	/// Does nothing for the current index or a negative one. Otherwise it switches off the old
	/// panel, resets its tab sprite, switches on the new one and marks its tab. For example, with
	/// currentIndex 0 and index 2, panel 0 goes off, tab 0 gets "clickButt", panel 2 comes on, tab
	/// 2 gets "selectButt" and currentIndex becomes 2. currentIndex only changes when
	/// listeners[index] exists.
	/// </summary>
	public void showCurrentPanel(int index = -1)
	{
		if (index == currentIndex) {

			return;

		}
		if(index >= 0)
		{
			if(currentIndex >= 0){
				
				if(showpanel[currentIndex] != null)
				{
					showpanel[currentIndex].SetActive(false);
				}
				
				listeners[currentIndex].transform.GetChild(0).GetComponent<UISprite>().spriteName="clickButt";
			}
			
			if(showpanel[index] != null)
			{
				showpanel[index].SetActive(true);
			}

			if (listeners[index]) {

					currentIndex = index;

				listeners[index].transform.GetChild(0).GetComponent<UISprite>().spriteName="selectButt";
			}

		}
	}

	void initBtnPos()
    {
    		// The buy grid is shown and the prepaid card panel hidden when the shop opens.
    		prepaidObj.SetActive(false);
    		grid.gameObject.SetActive(true);
			
			Vector3 _pos = Mark.transform.localPosition;
			_pos.x = buyChipBtn.transform.localPosition.x;
			_pos.y = buyChipBtn.transform.localPosition.y;
    	
    }

    void onBtnClick(GameObject go)
    {
    		prepaidObj.SetActive(false);
    		grid.gameObject.SetActive(true);
    		
 		onTabClick(go.transform.localPosition);
    }
    /// 按键选中效果
    void onTabClick(Vector3 go)
    {
    	Vector3 pss = Mark.transform.localPosition ;
    	pss.x = go.x;
    	pss.y = go.y;
    	TweenPosition.Begin(Mark, 0.2f, pss);
    }
    
    /// 充值卡的功能	
    void PrepaidCardBtn(GameObject go)
    {
		prepaidObj.SetActive(true);//充值卡面板
		grid.gameObject.SetActive(false);//购买面板
		
 		onTabClick(go.transform.localPosition);
    }
    
    /// <summary>
    /// A blank or whitespace-only entry only gets an "enterCardNB" alert. Otherwise the trimmed
    /// number and the session key go as query parameters in a text request answered by
    /// ExchangeCallBack.
    /// </summary>
    void ToSureCardNB()///确定键处理
    {
    	string cardNB = cardPD_value.text;
    	cardNB = cardNB.Trim();
    	if(string.Empty.Equals(cardNB))
    	{
    		FPAlert.show(null, "success", FPAlert.AlertStyle.Message,  Localization.Localize("enterCardNB"));
    		return;
    	}
    	string newChipUrl = Configs.HttpServerUrl + "/main/paycard.php?ac=pay&pwd=" + cardNB + "&sk=" + UserData.sessionKey;
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(ExchangeCallBack), BGHttpRequest.RequestType.TEXT, newChipUrl, false, false);
    }

	/// <summary>
	/// An empty reply is ignored. A reply that vaildError rejects has already been passed to the
	/// lock tip. Anything else is parsed and its "msg" is shown in a Message alert.
	/// </summary>
	void ExchangeCallBack(System.Object obj){

		if(string.Empty.Equals(obj.ToString()))
		{
			return;
		}
		bool IsOOk = vaildError(obj.ToString());
		if (!IsOOk) {

			return;
		}
		System.Collections.Hashtable newChipdata = (System.Collections.Hashtable) JsonExt.hashtableFromJson(obj.ToString()); 
		int code = int.Parse(newChipdata["ret" ].ToString()); 
		string msg = newChipdata["msg" ].ToString(); 

		FPAlert.show(null, "success", FPAlert.AlertStyle.Message,  msg);
	}
	/// <summary>
	/// 解析返回错误处理信息
	/// </summary>
	public bool vaildError(string responeStr){

		bool rs = true;
		System.Collections.Hashtable hAll = (System.Collections.Hashtable) JsonExt.hashtableFromJson(responeStr); 
		if (hAll.ContainsKey("error") && hAll.ContainsKey("action")) {

			rs = false;

			LockAccountManager.toShowLockTip(responeStr, false);
		}

		return rs;

	}

    void ToCancelCardNB()///取消键处理
    {
    	cardPD_value.text = string.Empty;
    }

	/// <summary>
	/// Destroy removes the children at the end of the frame, not at once. Clearing the item list
	/// makes the next build create fresh items.
	/// </summary>
	void ToClearGrid(){
		
		foreach (Transform t in grid.transform)
		{
			Destroy(t.gameObject);
		}

		buyitems_baidu.Clear();
	}
		private  void getDataBack(System.Object data){
		
		if (data == null) {

			return;

		}
		analyzeBuyStoneList(data.ToString());
	}
	/// <summary>
	/// Clearing the cache first makes getListData send a new request. With a live Instance, the
	/// reply rebuilds that panel. Otherwise listCallBack only stores it.
	/// </summary>
	public static void reloadData(){
        FPanelData.shopPayListString = null;
        if (Instance != null)
		    FP_ShopManger.getListData(new HttpRequestCallBack(Instance.getDataBack));
		else
            FP_ShopManger.getListData(null);
	}
	
    /// <summary>
    /// A cached string is handed back at once, but only when a callback is given. With a null
    /// callback, the request goes out even if a cached string exists, and listCallBack stores the
    /// reply.
    /// </summary>
    public static void getListData(HttpRequestCallBack callback)
    {
        if (FPanelData.shopPayListString != null && callback != null)
        {
            Debuger.oLLog("______getListData:" + FPanelData.shopPayListString);
            callback.Invoke(FPanelData.shopPayListString);
            return;
        }
        if (callback == null)
        {
            callback = new HttpRequestCallBack(FP_ShopManger.listCallBack);
        }

        // The query carries the bundle id, the device model, the version and the session key.
        string url = Configs.HttpServerUrl 
            + "/mobile/shop.php?ac=list&bundleid=" + Configs.bundleid 
            + "&device=" + BGTools.GetDeviceLoginModel() 
            + "&ver=" + Configs.version 
            + "&sk=" 
            + UserData.sessionKey;
        
        Debuger.oLLog("stone and Vip----------->" + url);
				// The text response fills the cache, and calls callback when the product list came first.
				bool listed = false;
				BGHttpRequest.simpleRequest(new HttpRequestCallBack(delegate (object data) {
            if (data == null)
                return;
            FPanelData.shopPayListString = data.ToString();
            if (listed) callback(FPanelData.shopPayListString);
					}), BGHttpRequest.RequestType.TEXT, url, false, false);
		
		// This runs alongside the text request. callback fires when the product list arrives and
		// passes whatever the cache holds at that moment. That is null if the text response has
		// not come back yet, and getDataBack then ignores it until the text response calls again.
		PlatformTools.instance.GetProductList(Configs.curPlatformType, null, new PFGetProductListCallback(
            delegate(PlatformType type, System.Collections.ArrayList data)
            {
                if (data != null) {
						Debuger.oLLog(string.Format("FP_ShopManager => Get product list successed:{0}", data.Count));

					FPanelData.shopItemList = data;
					listed = true;
                    callback(FPanelData.shopPayListString);
                }
                else
                {
                    Debuger.oLLog("__data is null...");
                }
            }));
    }

    /// <summary>
    /// Null replies leave the cached string unchanged.
    /// </summary>
    private static void listCallBack(System.Object data)
    {
        Debuger.oLLog("FPanelData.shopPayListString============listCallBack=============");
        if (data != null)
        {
            FPanelData.shopPayListString = data.ToString();
        }
    }

    /// 明码支付
    private void AnalyzeBuySMSList(string data)
    {
        Debuger.oLLog("FPanelData.shopPayListString============AnalyzeBuySMSList=============");
        
        if (string.IsNullOrEmpty(data))
            return;
        
        FPanelData.shopPayListString = data;
        FPanelData.smsShopItemList.Clear();
        
        System.Collections.Hashtable json = JsonExt.hashtableFromJson(data);
        json          = json[BGTools.GetSimType()] as System.Collections.Hashtable;
        System.String channel       = json["channel"].ToString();
        System.String iconType      = json["icon"].ToString();
        System.String requestUrl    = json["request_url"].ToString();
        System.String callbackUrl   = json["callback_url"].ToString();
        System.Collections.ArrayList array = json["items"] as System.Collections.ArrayList;
        
        FPBuySMSItem smsItem = null;
        System.Collections.Hashtable jsonItem = null;
        for (int i=0; i<array.Count; i++)
        {
            smsItem = new FPBuySMSItem();
            jsonItem = array[i] as System.Collections.Hashtable;
			
            smsItem.Channel     = channel;
            smsItem.RequestUrl  = requestUrl;
            smsItem.CallbackUrl = callbackUrl;
            smsItem.IconType    = iconType;
            smsItem.PayId       = jsonItem["payid"].ToString();
            smsItem.Price       = jsonItem["price"].ToString();
            smsItem.Golds       = jsonItem["golds"].ToString();
            smsItem.IconItem    = jsonItem["icon"].ToString();
            smsItem.Name        = jsonItem["name"].ToString();
            smsItem.PayCode     = jsonItem["paycode"].ToString();
            smsItem.Description = jsonItem["description"].ToString() ;
            FPanelData.smsShopItemList.Add(smsItem);
        }
        
        if (itemPerfab == null)
        {
            itemPerfab = Resources.Load("Hall/buysmschipPrefab") as GameObject;
        }
 
		for (int i = 0; i < FPanelData.smsShopItemList.size; ++i) {
		
		FPBuySMSItemDr clone = FPanelHelper.toInitPrefab(itemPerfab, grid.transform).GetComponent<FPBuySMSItemDr>() ;
		
		clone.SmsItem = FPanelData.smsShopItemList[i];
		}
		
		grid.GetComponent<UIGrid>().Reposition();
    }

    /// 百度支付
    private void AnalyzeBuyBaiduList(string data)
    {
			Debuger.oLLog("FPanelData.shopPayListString============AnalyzeBuyBaiduList============="+data);

        if (string.IsNullOrEmpty(data))
            return;
        
        FPanelData.shopPayListString = data;
        FPanelData.baiduShopItemList.Clear();
        
        System.Collections.Hashtable json = JsonExt.hashtableFromJson(data);
        json = json["baidu"] as System.Collections.Hashtable;
        System.String requestUrl    = json["request_url"].ToString();
        System.String callbackUrl   = json["callback_url"].ToString();
        System.Collections.ArrayList array = json["items"] as System.Collections.ArrayList;

        FPBuyBaiduItem baiduItem = null;
        System.Collections.Hashtable jsonItem = null;
        for (int i = 0; i < array.Count; i++)
        {
            baiduItem = new FPBuyBaiduItem();
            jsonItem = array[i] as System.Collections.Hashtable;

            baiduItem.RequestUrl = requestUrl;
            baiduItem.CallbackUrl = callbackUrl;
            baiduItem.PayId = jsonItem["payid"].ToString();
            baiduItem.Price = jsonItem["price"].ToString();
            baiduItem.Golds = jsonItem["golds"].ToString();
            baiduItem.Icon = jsonItem["icon"].ToString();
            baiduItem.Name = jsonItem["name"].ToString();
            baiduItem.PayCode = jsonItem["paycode"].ToString();
            baiduItem.Description = jsonItem["description"].ToString();

            FPanelData.baiduShopItemList.Add(baiduItem);
        }

        if (itemPerfab == null)
        {
            itemPerfab = Resources.Load("Hall/buybaiduchipPrefab") as GameObject;
        }

        for (int i = 0; i < FPanelData.baiduShopItemList.size; ++i)
        {

            FPBuyBaiduItemDr clone = FPanelHelper.toInitPrefab(itemPerfab, grid.transform).GetComponent<FPBuyBaiduItemDr>();

        }

        grid.GetComponent<UIGrid>().Reposition();
    }

		// 初始化购买石头
    private void analyzeBuyStoneList(string str)
    {
        FPanelData.shopPayListString = str;
        toDelayInitChipItem();
    }

		
		/// <summary>
		/// Runs once per panel: existing children mean the items are already built. Unparseable
		/// JSON changes nothing, and a missing "props" array hides the VIP panel. Items sit 175
		/// units apart left to right, so the first three get x = 0, 175 and 350.
		/// </summary>
		private void analyzBuyVipList(string data)
		{
				if(vipInfoContral.childCount > 0)
					return;

				System.Collections.Hashtable json = JsonExt.hashtableFromJson(data);
				if(json == null){

						return;
				}

				System.Collections.ArrayList myList = json["props"] as System.Collections.ArrayList;
				if(myList == null)
				{
					showpanel[2].SetActive(false);
					return;
				}
        DeleteAllchildens(vipInfoContral);
				showpanel[2].SetActive(true);
						

				int count = myList.Count;
				float x = 0;
		
				for (int i = 0 ; i < count; i ++) {
		
					FPPBuyVipItemDr.VipItemInfo _item = new FPPBuyVipItemDr.VipItemInfo();
					System.Collections.Hashtable _temH = myList[i] as System.Collections.Hashtable;
					_item.pid = System.Convert.ToString(_temH["pid"]);
					_item.price = System.Convert.ToString(_temH["price"]);
					_item.msgArray = (System.Collections.ArrayList)_temH["description"];
					GameObject vipItem = Instantiate(Resources.Load("Hall/VIPitemInfo")) as GameObject;
					vipItem.transform.parent = vipInfoContral;
					vipItem.transform.localScale = Vector3.one;
					vipItem.transform.localPosition = new Vector3(x, 0, 0);

					x += 175f;

					vipItem.GetComponent<FPPBuyVipItemDr>().buyVipitem = _item;
				}
		}

    public void DeleteAllchildens(Transform parent)
		{
			int  iChildeNCount= parent.childCount;
			for (int i = 0; i < iChildeNCount; i++) {
				DestroyImmediate(parent.GetChild(i).gameObject);
			}
		}
	
    /// 延时加载道具
    private void toDelayInitChipItem()
    {
			

			if (buyitems_baidu.size > 0)
            return;
        
        
       	ToClearGrid();

		FrameDelayCall.AddTime(delegate() {
            Debuger.oLLog("_____toInitChipItem_____");
            toInitChipItem();
        }, 0.2f, this, true, false);
    }

    /// 商品列表
    private void toInitChipItem()
    {



        int maxCount = Mathf.Max(FPanelData.shopItemList.Count, buyitems.size);
        float keyY = 0f;
        float keyX = 0;
        for (int i=0; i<maxCount; ++i)
        {
            if (i >= FPanelData.shopItemList.Count)
            {
                GameObject.Destroy(buyitems_baidu[i].gameObject);
                buyitems_baidu.RemoveAt(i);
                --maxCount;
                continue;
            }
            
            FPBuyBaiduItemDr item;
            if (i >= buyitems_baidu.size)
            {
                if ((i + 1) % 4 == 0)
                {
                    keyY -= 245.0f;
                    keyX = 0;
                }
                
                GameObject dr = Instantiate(Resources.Load("Hall/BuyAndroidStonePrefab")) as GameObject;
                dr.transform.parent = grid.transform;
                dr.transform.localPosition = new Vector3(keyX, keyY, -1.0f);
                dr.transform.localScale = Vector3.one;
                
                keyX += 240.0f;
                item = dr.GetComponent<FPBuyBaiduItemDr>();
                buyitems_baidu.Add(item);
            }
            else
            {
                item = buyitems_baidu[i] ;
            }

            // The as cast gives null for entries that are not PayItem.
            item.BaiduItem = FPanelData.shopItemList[i] as PayItem;
        }
        grid.GetComponent<UIGrid>().Reposition();
            
        if (loadingParent.gameObject != null)
        {
            loadingParent.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }
    
    /// 产生老价格,机遇新价格
    public static string genOldMoney(string money, string oldMoney, string realMoney)
    {
        float mmoney = float.Parse(money);
        float ooldmoney = float.Parse(oldMoney);
        float rrealMoney = float.Parse(realMoney);
        
        return (ooldmoney / mmoney * rrealMoney).ToString("0");
    }

    /// <summary>
    /// Removes the same handlers added in Awake and Start, so the listeners stop calling into a
    /// destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        loadingParent.onClick -= hideLoading;

		CyradorStat.setPoint("BuyPanel", "close", "游戏操作");
		
		for (int i=0; i<listeners.Length; i++) {
			
			listeners[i].onClick -= buttlisteners;
		}
    }
}
