/*
 * Shows cash-table rooms in a scrolling grid for one of three areas. The hall room list is split
 * once by sngid into three lists. FilterList takes the current area's list, drops empty or full
 * tables when the stored flags ask for it, and sorts the rest by the chosen field. Refresh then
 * lays the result into reused TableInfoItem rows. ShowListByArea and SortListBy change the area
 * and the order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RoomListContainer : MonoBehaviour {
	public enum RoomListField{
		AdvancedCourse,
		IntermediateCourse,
		PrimaryField
	}
	public enum RoomListSortType{
		None,
		SmallBlindSort,
		PlayerNumsSort,
		SpeedSort,
		BringChipSort,
		TableId
	}
	
	
	public GameObject target;
	public bool inverse;
	
	private int count ;
	public UIGrid grid;
	private BetterList<GardeVio.RoomInfo> roomlist;
	
	private System.Collections.Generic.List<GardeVio.RoomInfo> nowList=new System.Collections.Generic.List<GardeVio.RoomInfo>();
	private BetterList<GardeVio.RoomInfo> priRoomlist=new BetterList<GardeVio.RoomInfo>();
	private BetterList<GardeVio.RoomInfo> intermediatelist=new BetterList<GardeVio.RoomInfo>();
	private BetterList<GardeVio.RoomInfo> advancelist=new BetterList<GardeVio.RoomInfo>();
	private BetterList<TableInfoItem> items=new BetterList<TableInfoItem>();
	
	//排序相关
	private RoomListSortType sortType= RoomListSortType.PlayerNumsSort;
	private bool sortAsc = false;
	
	/// <summary>
	/// These flags are stored in PlayerPrefs as 1 or 0, so every reader sees the same values and
	/// they persist between runs.
	/// </summary>
	public static bool hideEmpty{
		set{
			PlayerPrefs.SetInt("hideEmptyTable", value?1:0);
		}
		get{
			return PlayerPrefs.GetInt("hideEmptyTable", 0)==1;
		}
	}
	public static bool hideFull{
		set{
			PlayerPrefs.SetInt("hideFullTable", value?1:0);
		}
		get{
			return PlayerPrefs.GetInt("hideFullTable", 0)==1;
		}
	}
	public static bool isInPriPostion{
		set{
			PlayerPrefs.SetInt("markInPri", value?1:0);
		}
		get{
			return PlayerPrefs.GetInt("markInPri", 0)==1;
		}
	}
	public static bool isInInterPosition{
		set{
			PlayerPrefs.SetInt("markInInter", value?1:0);
		}
		get{
			return PlayerPrefs.GetInt("markInInter", 0)==1;
		}
	}
	public static bool isInAdancePosition{
		set{
			PlayerPrefs.SetInt("markInAdance", value?1:0);
		}
		get{
			return PlayerPrefs.GetInt("markInAdance", 0)==1;
		}
	}
	
	private RoomListField FilterFieldType = RoomListField.PrimaryField;
	private RoomListField old_FilterFieldType = RoomListField.PrimaryField;
	private System.Collections.Hashtable sortTypeRecord = new System.Collections.Hashtable();
	private bool inited=false;
	/// <summary>
	/// Both hide flags are cleared whenever this component wakes, so a stored choice does not carry
	/// over into a new list.
	/// </summary>
	void Awake(){
		hideEmpty = false;
		hideFull = false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	private void GetListOnline (){
		string url = Configs.HttpServerUrl+ "/main/purpose.php?ac=online&sk=" + UserData.sessionKey;
		
		BGHttpRequest.simpleRequest(GetOnlineListBack, BGHttpRequest.RequestType.TEXT, url);
	}
	
	private static void GetOnlineListBack(object data){
		Hashtable userinfohashtable = JsonExt.hashtableFromJson((string)data);
		RoomData.analyzeOnlineInfo(userinfohashtable);
	}
	public static void GetRoomList(){
	}
	
	/// <summary>
	/// Null replies are ignored; otherwise RoomData parses the text.
	/// </summary>
	private static void GetRoomListBack(object roomstr){
        if(roomstr==null){
            return;
        }
		Debuger.oLLog("#######json info roomlist:" + roomstr);
		RoomData.analyzeRoomInfo(roomstr.ToString());

	}


	
	
	public void ShowListByArea(RoomListField field){
		// Keeping the previous area lets Refresh reset the scroll only when the area changed.
		old_FilterFieldType = FilterFieldType;
		FilterFieldType = field;
		FilterList();
	}
	
	public void SortListBy(RoomListSortType _type, bool asc){
		sortAsc = asc;
		sortType = _type;
		Sort();
		Refresh();
	}
	
	public BetterList<GardeVio.RoomInfo> GetRoomTypeList(){
		switch (FilterFieldType){
			case RoomListField.PrimaryField:		return priRoomlist;
			case RoomListField.IntermediateCourse:	return intermediatelist;
			case RoomListField.AdvancedCourse:		return advancelist;
				// An unknown area returns null.
				default:											return null;
		}
	}
	
	public void FilterList(){
		if(GardeVio.HallInfo.instance.roomlist==null||GardeVio.HallInfo.instance.roomlist.size==0){
			// Until the hall room list has entries, the call is retried through FrameDelayCall
			// with 30, and nothing is drawn.
			FrameDelayCall.Add(FilterList,30,this);return;
		}
		InitRooms();
		bool hide_empty = hideEmpty;
		bool hide_full = hideFull;
		BetterList<GardeVio.RoomInfo> list=GetRoomTypeList();
		nowList.Clear();
		for(int j=0;j<list.size;j++){
			if(hide_empty&&list[j].onlinenum==0) continue;
			// A table counts as full once onlinenum reaches maxPos; with maxPos 9 and 9 players,
			// it is hidden.
			if(hide_full&&list[j].maxPos<=list[j].onlinenum) continue;
			nowList.Add(list[j]);
		}
		Sort();
		Refresh();
	}
	
	private void Sort(){
		// Each sort type maps to a RoomInfo field name that SortTemplate reads; None and TableId
		// both use sorttableid. The default is onlinenum, descending.
		string sortName="sorttableid";
		switch(sortType){
			case RoomListSortType.TableId:
				sortName="sorttableid";break;
			case RoomListSortType.None:
				sortName="sorttableid";break;
			case RoomListSortType.BringChipSort:
				sortName="minBuyIn";break;
			case RoomListSortType.SmallBlindSort:
				sortName="smallBlind";break;
			case RoomListSortType.SpeedSort:
				sortName="outstime";break;
			case RoomListSortType.PlayerNumsSort:
				sortName="onlinenum";break;
				
		}
		SortOrder.Direction dir=sortAsc?SortOrder.Direction.Ascending:SortOrder.Direction.Descending;
		SortTemplate<GardeVio.RoomInfo> st=new SortTemplate<GardeVio.RoomInfo>(typeof(GardeVio.RoomInfo), sortName, dir);
		nowList.Sort(st);
	}
	
	private void Refresh(){
		grid.transform.parent.GetComponent<UIPanel>().widgetsAreStatic = false;
		// Rows are pooled. With 10 rooms and 8 items, 2 new items are loaded; with 5 rooms, items
		// 5 to 7 are hidden rather than destroyed.
		for(int i=0,ii=Mathf.Max(nowList.Count,items.size);i<ii;i++){
			if(i<nowList.Count){
				if(i>=items.size){
					GameObject itemOBJ=FPanelHelper.loadSource2("Hall/TableInfoItem", grid.transform);
					itemOBJ.name="item"+i;
					itemOBJ.GetComponent<TableInfoItem>().setRoomInfo(nowList[i]);
					items.Add(itemOBJ.GetComponent<TableInfoItem>());
				}
				items[i].setRoomInfo(nowList[i] );
				items[i].gameObject.SetActive(true);
			}
			else
				items[i].gameObject.SetActive(false);
		}
		
		grid.Reposition();
		// Only ShowListByArea changes old_FilterFieldType, so after an area change, any later
		// SortListBy also scrolls back to the top.
		if(old_FilterFieldType!=FilterFieldType){
			this.GetComponent<UIDraggablePanel>().DisableSpring();
			correctGrid();
		}
		// Widgets are marked static again 0.1 seconds later, after the new rows are in place.
		FrameDelayCall.AddTime(delegate () {
			this.GetComponent<UIPanel>().widgetsAreStatic = true;
		}, 0.1f,this);

	}
	
	private void correctGrid(){
		this.GetComponent<UIDraggablePanel>().ResetScrollToTop();
	}
	private void InitRooms(){
		// Runs only once, so rooms added to the hall list later are not split into the area lists.
		if(inited)return;
		inited=true;
		//** 保存列表的clipregion
		this.GetComponent<UIDraggablePanel>().SaveDefaultClip();
		priRoomlist.Clear();
		intermediatelist.Clear();
		advancelist.Clear();
		roomlist=GardeVio.HallInfo.instance.roomlist;
		for(int i=0;i<roomlist.size;i++){
			// Rooms whose sngid matches none of the three scene constants are left out.
			if(roomlist[i].sngid==GardeVio.RoomInfo.SCENE_PRIMARY) priRoomlist.Add(roomlist[i]);
			else if(roomlist[i].sngid==GardeVio.RoomInfo.SCENE_INTERMEDIATE) intermediatelist.Add(roomlist[i]);
			else if(roomlist[i].sngid==GardeVio.RoomInfo.SCENE_ADVANCED) advancelist.Add(roomlist[i]);
		}
	}
}
