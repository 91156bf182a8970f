/*
 * Shows one row of the sit-and-go list. ShowRoomItem copies a RoomInfo into the labels and chooses
 * whether the price appears as a ticket or as chips. A click opens the SngIntoCheck confirmation
 * panel for that room, or shows a coming-soon alert when nshow is false.
 */
using UnityEngine;
using GardeVio;

public class RoomSngItem : MonoBehaviour {
	public UILabel title;
	public UILabel guanjun;
	public UILabel no1;
	public UILabel bonus;
	public UILabel num;
	public UISprite sprite;
	private RoomInfo roomInfo;
	public UIEventListener enterlistener;
	public UILabel sngNum;
	public UILabel chipPriceNum;
	public Transform chipPriceContral;
	public Transform sngContral;
	public UISprite chipIcon;
		
	void Start ()
	{
		enterlistener.onClick+=OnClicks;
	}
	
	private void OnDestroy() {
		enterlistener.onClick-=OnClicks;
	}
	
	public void ShowRoomItem(RoomInfo r,int index) {

		roomInfo = r;
		

		title.text = r.tablename + string.Empty;
		no1.text = Localization.instance.Get("no1") + " ";
		bonus.text = NumberUtil.formatLongNumber(r.sngBonusChips.ToString(),0) + " " + Localization.instance.Get("bonus");
		guanjun.text = Localization.instance.Get("guanjun");
		
		num.text = NumberUtil.formatLongNumber(r.maxPos.ToString(),0) +" "+ Localization.instance.Get("sng_start");
		
		chipIcon.spriteName = "sngCoin_" + r.sngid;
		chipIcon.MakePixelPerfect();
		// When sngChips is 0 or less, neither price group is touched, so both keep their prefab
		// state. A positive sngcard shows the ticket group with "x1". Otherwise the chip text is
		// the price plus a tenth, using integer division: 1000 gives "1000+100" and 15 gives
		// "15+1".
		if (r.sngChips > 0) {
			if (r.sngcard > 0) {
				chipPriceContral.gameObject.SetActive(false);
				sngContral.gameObject.SetActive(true);
				sngContral.FindChild("num").GetComponent<UILabel>().text = "x1";
			}
			else
			{
				chipPriceContral.gameObject.SetActive(true);
				sngContral.gameObject.SetActive(false);
				chipPriceContral.FindChild("num").GetComponent<UILabel>().text = r.sngChips.ToString() + "+" + (r.sngChips / 10).ToString();
			}	
		}
	}


	private void OnClicks(GameObject obj) {
		// A click before ShowRoomItem has run only logs and returns.
		if (roomInfo == null) {
			Debuger.oLLog("进入房间-->"+ roomInfo);
			return;
		}
		Debuger.oLLog("roomInfo.nshow-->"+roomInfo.nshow);
		if(!roomInfo.nshow){
			FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.Localize("comingsoon"), true,true,string.Empty, string.Empty);
			return;
		}
		
		// The panel is placed under the anchor's parent at z -35 and then filled with this row's
		// room.
		GameObject p = FPanelHelper.loadSource("SngIntoCheck", FPanelHelper.mAnchor.parent);
		p.transform.localPosition = new Vector3(0,0,-35);
		p.GetComponent<SngIntoCheck>().updateUI(roomInfo);
	}
}
