/*
 * Opens the personal info panel when the button is pressed down, preselecting the tab given in
 * infoType. For the bank tab, a player whose isbanker converts to 0 gets an alert instead of a
 * panel.
 */
using System;
using UnityEngine;

public class HallsPersonInfoDr : MonoBehaviour {
	
	public FPStartPerInfo.FPanelInfoType infoType;
	public void OnPress(bool press) {
		if (press) {
			if(infoType == FPStartPerInfo.FPanelInfoType.PersonBank){
				if(!checkIsbank()){
					return;
				}
			}

			GameObject panel = null;
			// Only iPhone, iPad and PC get a panel; the iPhone copy starts one screen width to the
			// right. On any other platform panel stays null and nothing further runs.
			if(Base.IOS_IPHONE){
				panel = Instantiate(Resources.Load("Profabs/FunctionPanel-IOS/FPanel-PersonInfo/FPanel-PersonInfo")) as GameObject;
				panel.transform.parent = GameObject.Find("Panel").transform;
				panel.transform.localPosition = new Vector3(FPanelHelper.scrW(), 0, -200);
			}else if(Base.IOS_IPAD || Base.PC){
				panel = Instantiate(Resources.Load("Profabs/FunctionPanel/FPanel-PersonInfo/FPanel-PersonInfo")) as GameObject;
				panel.transform.parent = GameObject.Find("Panel").transform;
				panel.transform.localPosition = new Vector3(0, 0, -200);
			}

			if(panel!=null){
				panel.transform.localScale = new Vector3(1, 1, 1);
				panel.GetComponent<FPStartPerInfo>().infoType = infoType;
			}
		}
	}
	private bool  checkIsbank(){
		Debuger.oLLog ("HallInfo.instance.player.isbank=" + GardeVio.HallInfo.instance.player.isbanker);
		if (Convert.ToInt32(GardeVio.HallInfo.instance.player.isbanker) == 0) {
            FPAlert.show(gameObject, "backToBaseInfo", FPAlert.AlertStyle.Warnning, Localization.Localize("no_bank_tip"), true, false, string.Empty, string.Empty);
			return false;
		} else {
			return true;
		}
	}
}
