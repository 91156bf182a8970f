/*
 * When the bank tab's checkbox is checked and the player is a banker, requests the current bank
 * and game golds from bank.php and writes them into the FPMyBankPanel on targetReciever. If the
 * player's isbanker converts to 0, or the reply has a ret other than 0, a warning alert is raised
 * instead. Every alert is kept in alertList and destroyed together with this object.
 */
using System;
using System.Collections;
using UnityEngine;

public class FPMyBankBtDriver : MonoBehaviour, BGIRequestResult {

	//=============
	// private API
	//=============
	private const int ReqMybankTag = 1;
	private bool isBanker;
	public GameObject targetReciever;
	private readonly BetterList<FPAlert> alertList = new BetterList<FPAlert>();
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag){		
		Debuger.log (responeStr);
		if (requestTag == FPMyBankBtDriver.ReqMybankTag) {
			Debuger.oLLog(responeStr);
			Hashtable ht = (Hashtable)Json.jsonDecode(responeStr); 
			int ret = int.Parse(ht["ret"].ToString());
            string msg = string.Empty;
            if (ht.ContainsKey("msg"))
            {
                msg = ht["msg"].ToString();
            }
			Debuger.oLLog("ret="+ret+"msg="+msg);
			if(ret==0){
				// Bank is written before golds because only the myGameGolds setter refreshes the
				// labels, and it shows both values. A reply without golds leaves the labels
				// unchanged.
				if(ht.ContainsKey("bank")){
					targetReciever.GetComponent<FPMyBankPanel>().myBankGolds = ht["bank"].ToString();
				}
				if(ht.ContainsKey("golds")){
					targetReciever.GetComponent<FPMyBankPanel>().myGameGolds = ht["golds"].ToString();
				}
			}else{
                alertList.Add(FPAlert.show(gameObject, "backToBaseInfo", FPAlert.AlertStyle.Warnning, msg, true, false, string.Empty, string.Empty));
			}
		}
	}
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag==FPMyBankBtDriver.ReqMybankTag) {
			Debuger.log("FPMyBankBtDriver get content  fail!");
		}
	}
	void BGIRequestResult.requestSuccessedTexture(Texture texture, int requestTag){}
	//=============
	// public method
	//=============

	public void OnActivate(){
		bool isChecked = this.GetComponent<UICheckbox>().isChecked;
		if (isChecked == true) {
			//请求金币
			if(checkIsbank()){
				requestGolds();
			}
		}
	}
	private bool  checkIsbank(){
		Debuger.oLLog ("HallInfo.instance.player.isbank=" + GardeVio.HallInfo.instance.player.isbanker);
		if (Convert.ToInt32(GardeVio.HallInfo.instance.player.isbanker) == 0) {
            alertList.Add(FPAlert.show(gameObject, "backToBaseInfo", FPAlert.AlertStyle.Warnning, Localization.Localize("no_bank_tip"), true, false, string.Empty, string.Empty));
			return false;
		} else {
			return true;
		}
	}
	/// <summary>
	/// Switches back to the sibling BaseInfoBt tab. Its name is the string passed to each
	/// FPAlert.show call in this class.
	/// </summary>
	private void backToBaseInfo(){
		transform.parent.FindChild ("BaseInfoBt").GetComponent<UICheckbox> ().isChecked = true;
	}
	public void requestGolds () {
		string _url = Configs.HttpServerUrl + "/main/bank.php?ac=init&sessionKey=" + UserData.sessionKey;
		Debuger.oLLog("Guest Http Login URL:" + _url);
		Debuger.oLLog(_url);
		BGHttpRequest.newRequest (this,
			BGHttpRequest.RequestType.TEXT,
			_url,
			FPMyBankBtDriver.ReqMybankTag,
			20,
			false,
			false);
	}
	private void OnDestroy(){
		// Destroys, with DestroyImmediate, only the alerts this object raised, so none of them
		// outlives the panel.
		for(int i=0,iMax=alertList.size;i<iMax;i++){
			DestroyImmediate(alertList[i].gameObject);
		}
	}
}
