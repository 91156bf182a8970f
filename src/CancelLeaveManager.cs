/*
 * Shows the panel for returning from away. chuxian slides it in and picks the button text by
 * whether RoomData.isSng accepts the room's sngid, and vis tracks visibility. A click sends a
 * cancel-leave request except in such rooms, where it only logs an error.
 */
using UnityEngine;
using GardeVio;

public class CancelLeaveManager : MonoBehaviour , IOperationPanel {

	public static CancelLeaveManager instance;
	public GameObject backBtn;
	UILabel label;
	
	public bool vis=false;
	void Awake () {
		instance = this;
		UIEventListener.Get(backBtn).onClick = BackFunction;

		// The label is read from backBtn itself, so that object must carry a UILabel.
		label = backBtn.GetComponent<UILabel>();
	}

	public void chuxian(){
		vis = true;
		instance.gameObject.GetComponent<OperationAnimation>().StartDownPlane();
		if(RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
		{
			label.text = Localization.Localize("waitnext");
		}else{
			label.text = Localization.Localize("cancelLeave");
		}
	}
	
	void BackFunction( GameObject button) {
		if(RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
		{
			Debuger.oLLogError ("sng房间 没有暂离");
		}else{
			THSocketHandler.onlyone.sendCancelLeave();	
		}

	}

	public void xiaoshi(){
		vis = false;
		instance.gameObject.GetComponent<OperationAnimation>().ReturnStartPos();
	}
}
