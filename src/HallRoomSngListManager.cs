/*
 * Controls the sit-and-go room list screen. Awake publishes this instance as the static manager
 * that RoomSngList relies on, hooks the back button and the loading overlay (clicking the overlay
 * hides it), and picks the coming-soon sprite by language. Start asks RoomSngList to build its
 * items, re-queuing itself until HallInfo has a list. OnDestroy removes the same handlers.
 */
using UnityEngine;
using hs.framework.data.binding;
using GardeVio;

public class HallRoomSngListManager : MonoBehaviour {


	public static HallRoomSngListManager manager;
	public RoomSngList roomSngList;
	public RoomListDrag roomListDrag;
	public UIEventListener backbutt;
	public UISprite comesoon_icon;
	public SelfInfoPanel selfInfo;
	public GameObject loading;
	
	private static FrameDelayCall.DelayCall fi;
	private void Awake() {
		manager = this;
		backbutt.onClick+=buttEvent;
		loading.GetComponent<UIEventListener>().onClick+=close;
		// Only the exact string "en_US" gets the English sprite; every other language gets
		// comesoon_tw.
		if (Localization.instance.currentLanguage == "en_US") {
			comesoon_icon.spriteName = "comesoon_en";
		}
		else
		{
			comesoon_icon.spriteName = "comesoon_tw";
		}
		
		comesoon_icon.MakePixelPerfect();
	}
	
	public void sngHelp (GameObject go)
	{
		FPAlert.show(this.gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize("sngHelp"));
	}
	

	private void OnDestroy() {
		Binding.unbind (HallInfo.instance.player, this);
		backbutt.onClick-=buttEvent;	
		loading.GetComponent<UIEventListener>().onClick-=close;
	}
	
	
	void Start ()
	{
		ShowRoomList();
	}
	
	private void close(GameObject obj){
		loading.gameObject.SetActive(false);
	}
	
	public void ShowRoomList ()
	{
		// While the list is null, the method re-queues itself on FrameDelayCall with a delay of
		// 200 and returns without building anything.
		if (HallInfo.instance.roomSnglist == null) {
			FrameDelayCall.Add(delegate {
				ShowRoomList();
			},200);
			return;
		}
		roomSngList.CreateRoomList(HallInfo.instance.roomSnglist);
	}

	
	private void buttEvent(GameObject obj) {
		FrameDelayCall.AddTime(delegate {
		},0.5f);
	}
	

}
