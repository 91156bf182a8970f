/*
 * Registers itself as the static manager so RoomList can reach the loading overlay. It wires the
 * back button and the loading overlay's clicks, and on Start passes the hall's room list to
 * RoomList for display.
 */
using UnityEngine;
using GardeVio;

public class HallRoomListManager : MonoBehaviour
{
	public static HallRoomListManager manager;

	public RoomList roomList;
	public RoomListDrag roomListDrag;

	public UIEventListener backbutt;
	public GameObject loading;
	private RoomType currentType=RoomType.none;
	/// <summary>
	/// RoomItem looks up the gaoji member by name and compares its value with a room's sngid.
	/// </summary>
	public enum RoomType{
		none=0,
		chuji=12,
		zhongji=13,
		gaoji=14,
	}
	public SelfInfoPanel selfInfo;
	
	private BetterList<RoomInfo> roomlist = new BetterList<RoomInfo>();
	private BetterList<RoomInfo> priRoomlist = new BetterList<RoomInfo>();
	private BetterList<RoomInfo> intermediatelist = new BetterList<RoomInfo>();
	private BetterList<RoomInfo> advancelist = new BetterList<RoomInfo>();
	


	private void Awake()
	{
		manager = this;
		backbutt.onClick += backlistener;
		// Clicking the loading overlay just hides it.
		loading.GetComponent<UIEventListener>().onClick += close;
	}
	
	private void OnDestroy()
	{
		backbutt.onClick -= backlistener;
		loading.GetComponent<UIEventListener>().onClick -= close;
	}
	
	
	private void Start()
	{
		InitRoomListData();
	}


	private void close(GameObject obj)
	{
		loading.gameObject.SetActive(false);
	}

	private void backlistener(GameObject ob)
	{
		
		
	}
	
	
	public void InitRoomListData()
	{
		priRoomlist.Clear();
		intermediatelist.Clear();
		advancelist.Clear();
		// With no hall list yet, a retry is scheduled. CreateRoomList still runs with the
		// previously held list; when that list is empty it shows the loading overlay and schedules
		// its own retry.
		if (HallInfo.instance.roomlist == null)
		{
			FrameDelayCall.Add(()=>{
			InitRoomListData();
			},200,null);
		}
		else
		{
			roomlist = HallInfo.instance.roomlist;
		}
		
		roomList.CreateRoomList(roomlist);
	}

}
