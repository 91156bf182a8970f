/*
 * Lays out the hall's rooms in tiers. Each tier (primary, intermediate, advanced) gets a container
 * prefab that holds its room items 112 units apart, and the containers are stacked down the list
 * with a 100-unit gap between tiers. While the list is empty, it shows the manager's loading
 * overlay and retries from HallInfo. After building, every container is reset off-screen and
 * tweened into place one after another.
 */
using UnityEngine;
using System.Collections.Generic;
using GardeVio;



public class RoomList : MonoBehaviour {


	//房间item预设
	private const string roomDoorPrefix = "RoomItem_";
	public GameObject roomItemParent;

    public GameObject roomItemPrefab;

	/// <summary>
	/// One entry per container, in creation order; moveAnimation pairs entry i with child i of
	/// roomItemParent.
	/// </summary>
	public List<Vector3> currentPoslist = new List<Vector3>();
	

	private GameObject roomitemContral;
	

	/// <summary>
	/// Offset of the next item inside the current container; it is reset to 0 whenever a new
	/// container is made.
	/// </summary>
	private float subPosY = 0;

	private int currentItemNum = 0;
	
	private NormalRoomDrag roomDrag;


	void Start()
	{
	}

	public void CreateRoomList(BetterList<RoomInfo> showRoomlist)
	{
		HallRoomListManager.manager.loading.SetActive(true);
		if(showRoomlist == null || showRoomlist.size <=0)
		{
			DestroyAllRoomItems();
			FrameDelayCall.Add(()=>{
				CreateRoomList(HallInfo.instance.roomlist);
			},200,null);
			return;
		}
		HallRoomListManager.manager.loading.SetActive(false);
		
		DestroyAllRoomItems();
		float subPosY = 0;
		bool isFirst = true;
		bool isFirst2 = true;
		bool isFirst3 = true;
		currentPoslist.Clear();
		float roomStep = 112;
		float tierGap = 100;
		
		
		
		// The local subPosY is the next container's y and drops by 112 per room. For example, two
		// primary rooms leave it at -224, and the tier gap brings the first intermediate container
		// to -324. A room whose tier container already exists is placed in the most recently
		// created container, so rooms must arrive grouped by tier.
		for (int i = 0; i < showRoomlist.size; i++)
		{
			//初级
			if (showRoomlist[i].sngid == RoomInfo.SCENE_PRIMARY)
			{
				CreateRoomItem(showRoomlist[i],i,subPosY,isFirst);
				isFirst = false;
				if(!isFirst)
				subPosY -= roomStep;
			
			}else if(showRoomlist[i].sngid == RoomInfo.SCENE_INTERMEDIATE)
			{
				if(!isFirst && isFirst2)
				subPosY -= tierGap;
				
				CreateRoomItem(showRoomlist[i],i,subPosY,isFirst2);
				isFirst2 = false;
				subPosY -= roomStep;
				
				
			}if(showRoomlist[i].sngid == RoomInfo.SCENE_ADVANCED)
			{
				// The gap before the advanced tier is added only if an intermediate container was
				// made, so primary followed directly by advanced has no gap.
				if(!isFirst2 && isFirst3)
				subPosY -= tierGap;
				
				CreateRoomItem(showRoomlist[i],i,subPosY,isFirst3);
				isFirst3 = false;
				subPosY -= roomStep;
				
				
			}
		}
		
		moveAnimation();
		

	}
	
	public void resetPos()
	{
		Vector3 pos=transform.localPosition;
		// Resets the scroll panel to y 9 and moves the clip offset back to the origin, so the list
		// starts at the top.
		transform.localPosition = new Vector3(pos.x,9,pos.z);
		Vector4 ve4=GetComponent<UIPanel>().clipRange;
		GetComponent<UIPanel>().clipRange = new Vector4(0,0,ve4.z,ve4.w);
		float posY = -1000;
		for(int i=0;i<roomItemParent.transform.childCount;i++)
		{
			roomItemParent.transform.GetChild(i).localPosition = new Vector3(0,posY,0);
		}
	}
	
	
	
	public void moveAnimation()
	{
		resetPos();
		
		float time = 0.3f;
		for(int i=0;i<roomItemParent.transform.childCount;i++)
		{
			Transform child = roomItemParent.transform.GetChild(i);
			
			// Containers are tweened from y -1000 to their saved positions, starting 0.3 s apart
			// and growing by 0.2 s each: 0.3, 0.5, 0.7 and so on.
			TweenPosition.Begin(child.gameObject,time,currentPoslist[i]);
			
			time += 0.2f;
		}
	}
	
	


	private void CreateRoomItem(RoomInfo roomInfo,int index,float posY,bool isFirst)
	{

		if(isFirst)
		{
			// Counts items within this container, starting at 1, and passes the count to
			// slideSprite.
			currentItemNum = 1;
			roomitemContral =(GameObject) UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Hall/roomitemContral"));
			roomitemContral.transform.parent = roomItemParent.transform;
			roomitemContral.transform.localPosition = new Vector3(0,posY,0);
			roomitemContral.transform.localScale = Vector3.one;
			roomDrag = roomitemContral.GetComponent<NormalRoomDrag>();
			roomDrag.RoomName(roomInfo.sngid);
			
			subPosY = 0;
			
			currentPoslist.Add(roomitemContral.transform.localPosition);

		}
		
		if(roomDrag)
		{
			roomDrag.slideSprite(currentItemNum);
		}
		
		// An item that arrives before any container exists is dropped.
		if (roomitemContral == null) {
			return;
		}
		
		
		GameObject item = (GameObject)UnityEngine.Object.Instantiate(roomItemPrefab);
		item.transform.parent = roomitemContral.transform;
		item.transform.localPosition = new Vector3(0,subPosY,0);
		item.transform.localScale = Vector3.one;
		item.name = roomDoorPrefix + index;

		item.GetComponent<RoomItem> ().ShowRoomItem (roomInfo, index,isFirst);
        
		subPosY -= (112f);

        currentItemNum++;
	}

	
	
	
	private void DestroyAllRoomItems()
	{
		NormalRoomDrag[] arrNormalRooms=roomItemParent.GetComponentsInChildren<NormalRoomDrag>();
		foreach(NormalRoomDrag nrd in arrNormalRooms)
		{
			// DestroyImmediate removes the old containers at once. The child count read in
			// moveAnimation during the same frame then matches currentPoslist.
			DestroyImmediate(nrd.gameObject);
		}
		roomitemContral = null;
		subPosY = 0;
		currentItemNum = 0;
		roomDrag = null;
	}

	private void OnDestroy()
	{
		DestroyAllRoomItems();
	}

}
