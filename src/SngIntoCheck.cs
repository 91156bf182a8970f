/*
 * Runs the entry confirmation panel for a sit-and-go room. The panel registers with DepthManager
 * in Start and is filled by updateUI. intoRoom closes it and sends an enter-room request, and it
 * moves to the game only when the send returns true.
 */
using UnityEngine;
using GardeVio;

public class SngIntoCheck : MonoBehaviour
{
	public UILabel title;
	public UILabel bouns;
	public UILabel serve;
	public UILabel apply;
	private RoomInfo roomInfo;
	public Transform sngPiaoInfo;
	
	void Start ()
	{
		DepthManager.SET_FLOAT(gameObject, false);
	}

	
	public void updateUI (RoomInfo r) {
		roomInfo = r;
		
		title.text = r.tablename;
		
		// sngcard above zero shows the ticket group, with "x1" and the SNG_ sprite for sngid.
		// Otherwise the parent of the apply label is shown, with the service fee and the entry
		// chips.
		sngPiaoInfo.gameObject.SetActive(roomInfo.sngcard > 0);
		apply.transform.parent.gameObject.SetActive(roomInfo.sngcard <= 0);
			
		bouns.text = Localization.instance.Get("no1") + "[FFFF00] " + NumberUtil.formatLongNumber(r.sngBonusChips.ToString(),0) + "[-] " + Localization.instance.Get("bonus");
		if (r.sngcard > 0) {
			UISprite sprite = sngPiaoInfo.transform.FindChild("sngSprite").GetComponent<UISprite>();
			UILabel num = sngPiaoInfo.transform.FindChild("Label").GetComponent<UILabel>();
			num.text = "x1";
			sprite.spriteName = "SNG_" + roomInfo.sngid;
		}
		else
		{
			serve.text = Localization.instance.Get("serveSng")+ " "  + NumberUtil.formatLongNumber(r.sngServeChips.ToString(),0) + "[-]";
			apply.text  = Localization.instance.Get("apply") + " " + NumberUtil.formatLongNumber(r.sngChips.ToString(),0) + "[-]";
		}
	}
	
	private void intoRoom ()
	{
		// The window is closed before the request is sent, so it is gone whether or not the send
		// succeeds.
		closeWindow();
		if (THSocketHandler.onlyone.sendEnterRoom(roomInfo,false,999,0))
		{
			HallInfo.instance.currentRoomInfo = roomInfo;
			RoomData.EnterSngRoomList = true;
			Global.goToGame();
		}
	}

	private void closeWindow ()
	{
		Destroy();
	}
	
	/// <summary>
	/// This parameterless Destroy unregisters from DepthManager first. The inner call is the
	/// engine's Destroy on the GameObject.
	/// </summary>
	void Destroy ()
	{
		DepthManager.DEL_FLOAT(gameObject);
		Destroy(gameObject);
	}
	
}
