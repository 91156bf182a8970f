/*
 * Builds and animates the vertical sit-and-go list. CreateRoomList shows the manager's loading
 * overlay. While the list is null or empty, it clears the items and retries later with HallInfo's
 * current list. Otherwise it hides the overlay and replaces the items with one prefab per
 * RoomInfo, each named by its index. It then repositions the grid and runs roomlistAnimo. All of
 * this needs HallRoomSngListManager.manager to be set. Page buttons and drag-finish calls are
 * forwarded to the manager's roomListDrag.
 */
using UnityEngine;
using GardeVio;

public class RoomSngList : MonoBehaviour
 {

	private const string roomDoorPrefix = "RoomSngItem_";
	
	public GameObject roomItemParent;
	public GameObject roomItemPrefab;
	private UIDraggablePanel mDrag;
	public GameObject preBtn;
	public GameObject nextBtn;
	private bool count = true;
	
	
	/// <summary>
	/// intance is assigned in Start, so it is null until this component's first Start.
	/// </summary>
	public static RoomSngList intance = null;
	
	void Start () {
		intance = this;
	}
	
	public  void toControlArrow(BtnType type) {
		switch (type) {
			case BtnType.none:{
				preBtn.SetActive(false);
				nextBtn.SetActive(false);
			}break;
			case BtnType.showTwo:{
				preBtn.SetActive(true);
				nextBtn.SetActive(true);
			}break;
			case BtnType.showPre:{
				preBtn.SetActive(true);
				nextBtn.SetActive(false);
			}break;
			case BtnType.showNext:{
				preBtn.SetActive(false);
				nextBtn.SetActive(true);
			}break;
		}
	}
	
	/// <summary>
	/// count alternates on each call, so calls 1, 3, 5 reach testPanel3 and calls 2, 4 only re-arm
	/// it.
	/// </summary>
	private void onDragFinished() {
		if(count){
			count = false;
			Debuger.oLLog("--------->onDragFinished");
			HallRoomSngListManager.manager.roomListDrag.testPanel3();
		}else{
			count = true;
		}
	}

	public enum BtnType {
		none,showTwo,showPre,showNext
	}
	
	public void CreateRoomList (BetterList<RoomInfo> showRoomlist)
  	{
		HallRoomSngListManager.manager.loading.SetActive(true);
		
		if(showRoomlist == null || showRoomlist.size <= 0) {
			this.DestroyAllRoomItems();
			FrameDelayCall.Add(delegate{
				// The retry reads HallInfo's list, not the argument that was passed in.
				CreateRoomList(GardeVio.HallInfo.instance.roomSnglist);
			},200);
			return;
		}
		HallRoomSngListManager.manager.loading.SetActive(false);
		this.DestroyAllRoomItems();
		for(int i=0; i<showRoomlist.size; ++i)
		{	
        	CreateRoomItem( showRoomlist[i],i);
		}
		
     	// The grid lays the items out first, then roomlistAnimo moves them below view and tweens
     	// them up.
     	roomItemParent.GetComponent<UIGrid>().Reposition();
		roomlistAnimo();
    }
	
	public void resetPos() {
		Vector3 svp = this.transform.localPosition;
		// The panel is set to y -13 and the clip offset is zeroed while its size is kept. Items
		// start at -900 and step down by 200, so the third item begins at -1300.
		this.transform.localPosition = new Vector3(svp.x,-13,svp.z);
		Vector4 tow = this.GetComponent<UIPanel>().clipRange;
		this.GetComponent<UIPanel>().clipRange = new Vector4(0,0,tow.z,tow.w);
		float yp = -900;
		int count = roomItemParent.transform.childCount;
		for (int i =0; i<count; i++) {
			Transform t = roomItemParent.transform.GetChild(i);
			t.localPosition = new Vector3(0,yp,0);
			yp-=200;
		}
	}
	
	public  void roomlistAnimo() {
		resetPos();
		// Tween targets are 0, -130, -260 and so on, with durations 0.6, 0.66, 0.72 and so on.
		// Each lower item arrives a little later than the one above it.
		float atim = 0.6f;
		float yp = 0f;
		int count = roomItemParent.transform.childCount;
		for (int i =0; i<count; i++) {
			Transform t =roomItemParent.transform.GetChild(i);
			Vector3 dp = new Vector3(0,yp,0);
			TweenPosition.Begin(t.gameObject,atim,dp);
			yp-=130;
			atim+=0.06f;
		}
	}
	
	private void CreateRoomItem(RoomInfo roomInfo,int index) {
		GameObject itemObj = NGUITools.AddChild(roomItemParent, roomItemPrefab);
		itemObj.name = roomDoorPrefix + index;
    	itemObj.GetComponent<RoomSngItem>().ShowRoomItem(roomInfo,index);
	}
	
	private void DestroyAllRoomItems() {
		foreach(RoomSngItem roomSngItem in roomItemParent.GetComponentsInChildren<RoomSngItem>()) {

			// DestroyImmediate removes the children right away, so new items added and
			// repositioned in the same frame don't share the grid with old ones.
			GameObject.DestroyImmediate(roomSngItem.gameObject);
		}
		GetComponent<UIDraggablePanel>().ResetScrollToTop();
	}

	private  void prePage() {
		// i is set to 0 for the previous page and 1 for the next page before TestPanel2 runs.
		HallRoomSngListManager.manager.roomListDrag.i = 0;
		HallRoomSngListManager.manager.roomListDrag.TestPanel2();
		Debuger.oLLog("翻页<--");
	}
	
	private  void nextPage() {
		HallRoomSngListManager.manager.roomListDrag.i = 1;
		HallRoomSngListManager.manager.roomListDrag.TestPanel2();
		Debuger.oLLog("翻页-->");
	}
	
	void OnDestroy() {
		DestroyAllRoomItems();
	}

}
