/*
 * Shows the help panel, whose categories come from one HTTP fetch cached in statics for the rest
 * of the process. Start calls Init, which fetches the data or reuses the cached text, and
 * parseResult fills cateDatas once and then calls createView on the live panel. createView makes
 * one button per category in cateDatas order, and OnSelectCate shows the chosen one in one of
 * three modes: a named special object, a grid of player-type entries, or plain text. LoadHelp sets
 * selectKey right after instantiating; Awake has already set onlyone by then, so Start sees the
 * key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HelpPanelController : MonoBehaviour {
	/// <summary>
	/// Whether the player-type entries exist; reset together with PlayerType when the panel is
	/// destroyed.
	/// </summary>
	private static bool haveInit = false;
	public static BetterList<HelpData> cateDatas = new BetterList<HelpData>();
	static GameObject perfab = null;
	public static HelpPanelController onlyone;
	public UIGrid cateGrid;
	public UIGrid itemGrid;	
	public GameObject contentLabel;
	/// <summary>
	/// Special content objects, matched by name against a category's specialContent.
	/// </summary>
	public GameObject []specials;
	static GameObject cateBtnPerfab;
	/// <summary>
	/// userclass and userclasslabel are parallel: each code is paired with the label at the same
	/// index.
	/// </summary>
	string[] userclass;
	string[] userclasslabel;

	private Vector3 cachedTrans;
	private Vector4 cachedClip;
	public GameObject label;
	int httpsign = 0;
	public static string helpdata;
	private string selectKey;

	Dictionary<string, GiftCateObj> giftCateSort = new Dictionary<string, GiftCateObj> ();	
	public BetterList<GiftCateBtn> cates = new BetterList<GiftCateBtn> ();
	BetterList<GiftItem> items = new BetterList<GiftItem> ();
	BetterList<GameObject> objitems = new BetterList<GameObject> ();
	BetterList<GameObject> PlayerType = new BetterList<GameObject>();

	void Awake(){
		onlyone = this;
	}

	// Use this for initialization
	void Start () {	
		userclass = new string[]{"wenhao", "jiaozhang", "fengzi", "shayu", "jinruo","yanshi","gantan","songruo"};
		userclasslabel = new string[]{Localization.Localize ("weizhi"), Localization.Localize ("genzhu"), Localization.Localize ("fengzi"), Localization.Localize ("jinxiong"), Localization.Localize ("jinruo"),
			Localization.Localize ("yanshi"), Localization.Localize ("yujin"), Localization.Localize ("songruo")};
		itemGrid.transform.parent.GetComponent<UIDraggablePanel>().SaveDefaultClip();
		DepthManager.SET_FLOAT (this.gameObject);
		if (cateBtnPerfab == null) {
			cateBtnPerfab = Resources.Load ("Game/GiftCateBtn") as GameObject;
		}
		Init ();
	}
	
	void OnDestroy ()
	{
		onlyone = null;
		haveInit = false;
		PlayerType.Clear ();
		DepthManager.DEL_FLOAT (this.gameObject);
	}
	/// <summary>
	/// 解析从PHP获取的数据
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void parseResult (object obj)
	{
		Debuger.oLLogError("__________@:"+obj);
		// Parses only when the list is empty, so later panels reuse the categories already parsed.
		if (cateDatas.size == 0) {
			helpdata = obj as string;
			ArrayList arr = JsonExt.arrayListFromJson(helpdata);
			Debuger.oLLogError("_____________@res.Count:"+arr.Count);
			for(int i = 0;i < arr.Count;i++){
				HelpData hd = new HelpData();
				// Each JSON element is copied field by field into a HelpData.
				ObjectUtils.copyValues(arr[i],hd);
				cateDatas.Add(hd);
			}
		}
		if(onlyone != null){
			onlyone.createView();
		}
	}
	/// <summary>
	/// 解析完成后创建界面
	/// </summary>
	private void createView () {
		Debuger.oLLogError("__createView_____cateDatas.count:"+cateDatas.size);
		for (int i = 0; i < cateDatas.size; i++) {
			HelpData cate = cateDatas[i];
			GameObject btn = (GameObject)Instantiate (cateBtnPerfab);
			btn.transform.parent = cateGrid.transform;
			btn.transform.localPosition = Vector3.zero;
			btn.transform.localScale = Vector3.one;
			// Buttons are added in cateDatas order, and OnSelectCate relies on button i matching
			// category i.
			btn.GetComponent<GiftCateBtn> ().label.text = cate.cateName;
			UIEventListener.Get (btn).onClick = OnCateClick;
			cates.Add (btn.GetComponent<GiftCateBtn> ());			
		}		
		cateGrid.Reposition ();
		// A key passed to LoadHelp wins; otherwise the saved index is used, clamped to the last
		// category when it is too large.
		if (selectKey != null) {
			OnSelectCate (selectKey);
		} else {
			if(lastSelectCate >= cateDatas.size){
				OnSelectCate (cateDatas [cateDatas.size - 1].key);
			}else{
				OnSelectCate (cateDatas [lastSelectCate].key);
			}
			
		}
	}
	/// <summary>
	/// 加据数据
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static int loadData (HttpRequestCallBack callback = null) {
		if (callback == null) {
			callback = new HttpRequestCallBack(parseResult);
		}
		return BGHttpRequest.simpleRequest(callback,BGHttpRequest.RequestType.TEXT,Configs.HttpServerUrl + "/mobile/gamehelp.php?sk=" + UserData.sessionKey);
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	void Init() {
		if (helpdata == null) {
			// Keeps the request's return value in httpsign.
			httpsign = loadData();
		} else {
			parseResult(helpdata);
		}
	}
	/// <summary>
	/// 存储最后一次选择的帮助分类器
	/// </summary>
	/// <value>The last index of the select cate.</value>
	public static int lastSelectCate {
		get {
			// Defaults to 0, so a first visit opens the first category.
			return PlayerPrefs.GetInt ("lastSelectCateHelp", 0);
		}
		set {
			PlayerPrefs.SetInt ("lastSelectCateHelp", value);
		}
	}
	/// <summary>
	/// 选择帮助的分类
	/// </summary>
	/// <param name="key">Key.</param>
	void OnSelectCate (string key) {
		for (int i = 0; i < cates.size; i++) {
			// Matches either the key, as LoadHelp passes, or the display name, as a button click
			// passes.
			if (cateDatas[i].key == key ||cateDatas[i].cateName == key) {
				cates[i].state = true;
				lastSelectCate = i;
				foreach(GameObject obj in specials) {
					if (obj.name.Equals(cateDatas[i].specialContent)) {
						// Showing a special object first destroys any objects kept in objitems.
						if(objitems.size != 0)
						{
							for (int csi=0; csi<objitems.size; csi++) 
							{
								Destroy (objitems[csi]);
							}
						}
						objitems.Clear ();
						obj.SetActive(true);
					} else {
						obj.SetActive(false);
					}
				}
				if(cateDatas[i].specialContent != null) {
					contentLabel.SetActive(false);
					label.SetActive(false);
					if(PlayerType != null && PlayerType.size>0)
					{
						for(int j=0;j<PlayerType.size;j++)
						{
							PlayerType[j].SetActive(false);
						}
					}
				}else if (cateDatas[i].key.Equals("help_user")) {
					// The first visit instantiates one entry per userclass code in the grid; later
					// visits only reactivate them.
					if(!haveInit)
					{
						for(int j=0;j<userclass.Length;j++)
						{
							GameObject tempPlayerType = (GameObject)Instantiate (Resources.Load ("Advertisementprefab"));
							haveInit = true;
							PlayerType.Add(tempPlayerType);
						}
						for(int pt=0;pt<userclass.Length;pt++)
						{
							PlayerType[pt].GetComponent<advertiseControl>().setAdvertise (userclass[pt],userclasslabel[pt]);
							PlayerType[pt].transform.parent = itemGrid.transform;
							PlayerType[pt].transform.localPosition = Vector3.zero;
							PlayerType[pt].transform.localScale = Vector3.one;
						}
					}else{
						for(int pt=0;pt<userclass.Length;pt++)
						{
							PlayerType[pt].SetActive(true);
						}
					}
					itemGrid.repositionNow = true;
					contentLabel.SetActive(false);
					label.SetActive(true);
					label.GetComponent<UILabel>().text = cateDatas[i].content;
					// One frame later the text label is moved to y -500, below the entry grid.
					FrameDelayCall.Add(()=>{
						label.transform.localPosition = new Vector3(0,-500,-1);
					},1,this,true);
				} else {
					for(int pt=0;pt<PlayerType.size;pt++)
					{
						PlayerType[pt].SetActive(false);
					}
					label.SetActive(false);
					contentLabel.SetActive(true);
					contentLabel.GetComponent<UILabel>().text = cateDatas[i].content;
				}
				itemGrid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
			} else {
				cates[i].state = false;
			}
		}		
	}
	/// <summary>
	/// 选择帮助的分类(分组显示办法)
	/// </summary>
	/// <param name="go">Go.</param>
	void OnCateClick (GameObject go) {
		OnSelectCate(go.GetComponent<GiftCateBtn>().label.text );
	}
	/// <summary>
	/// 关闭帮助界面
	/// </summary>
	private void CloseButton()
	{
		Destroy(gameObject);
	}
	/// <summary>
	/// 加载帮助界面，参数用于选择默认地直接打开
	/// </summary>
	/// <param name="key">Key.</param>
	public static void LoadHelp (string key = null) {
		if (perfab == null) {
			perfab = Resources.Load("Game/HelpPanel") as GameObject;
		}
		GameObject go = (GameObject)Instantiate(perfab);
		go.transform.parent = FPanelHelper.mAnchor.parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		onlyone.selectKey = key;
	}
	/// <summary>
	/// 帮助分类数据存储
	/// </summary>
	public class HelpData {
		public string key;
		public string cateName;
		public string content;
		public string specialContent;
	}
}
