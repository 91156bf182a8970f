/*
 * Runs the bank's withdraw and deposit forms. getOutGolds and storeGolds read their input, check
 * it with FPComTools.IsNumber and send a bank.php request carrying the amount, tagged 1 or 2. Both
 * tags send the reply to dealMsg. On ret 0 it stores the new bank and game golds, sets the
 * player's golds, reloads user info, clears both inputs and shows a summary; otherwise it shows
 * the server's message. FPMyBankBtDriver writes the two gold values through the same properties.
 */
using System;
using System.Collections;
using UnityEngine;

public class FPMyBankPanel : MonoBehaviour,BGIRequestResult {

	private const int ReqGetGoldsTag = 1;//取钱
	private const int ReqStoreGoldsTag = 2;//存钱

	public GameObject InputGetOut;
	public GameObject InputStore;

	public GameObject LabelBankGolds;
	public GameObject LabelGameGolds;

	private string _myBankGolds=string.Empty;
	private string _myGameGolds=string.Empty;

	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag){
		Debug.Log (responeStr + "ReqGetGoldsTag=" + requestTag);
		if (requestTag == ReqGetGoldsTag) {

			dealMsg(responeStr,requestTag);
		} else if (requestTag == ReqStoreGoldsTag) {
			dealMsg(responeStr,requestTag);
		}
	}
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag==ReqGetGoldsTag) {
			Debuger.log("FPMyBankBtDriver get content  fail!");
		}
	}
	void BGIRequestResult.requestSuccessedTexture(Texture texture, int requestTag){}
	public string myBankGolds{
		get{
			return _myBankGolds;
		}
		set{
			_myBankGolds = value;
		}
	}
	/// <summary>
	/// Setting this refreshes both labels, and the bank label takes the value already stored, so
	/// myBankGolds must be set first.
	/// </summary>
	public string myGameGolds{
		get{
			return _myGameGolds;
		}
		set{
			_myGameGolds = value;
			if(LabelBankGolds==null){
				Debug.Log("LabelBankGolds is null!");
			}
			LabelBankGolds.GetComponent<UILabel>().text = _myBankGolds;
			LabelGameGolds.GetComponent<UILabel>().text = _myGameGolds;
		}
	}

	public void getOutGolds(){
		string value = InputGetOut.GetComponent<UIInput>().text;

		// Empty input shows the input_null message. "0" passes here, whereas storeGolds treats "0"
		// like empty input.
		if (value != string.Empty) {

			if(FPComTools.IsNumber(value)){

				string _url = Configs.HttpServerUrl + "/main/bank.php?ac=get&sessionKey=" + UserData.sessionKey + "&amount="+value;
				Debuger.oLLog ("Guest Http Login URL:" + _url);
				BGHttpRequest.newRequest (this, 
				                          BGHttpRequest.RequestType.TEXT, 
				                          _url, 
				                          ReqGetGoldsTag, 
				                          20, 
				                          false, 
				                          false);
			}else{
				FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize("input_integer"));
			}
		} else {
			FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize("input_null"));
		}
	}

	public void storeGolds(){
		string value = InputStore.GetComponent<UIInput>().text;
		
		if (value != string.Empty && value!="0") {
			
			if(FPComTools.IsNumber(value)){
				string _url = Configs.HttpServerUrl + "/main/bank.php?ac=save&sessionKey=" + UserData.sessionKey + "&amount="+value;
				Debuger.oLLog ("Guest Http Login URL:" + _url);
				BGHttpRequest.newRequest (this, 
				                          BGHttpRequest.RequestType.TEXT, 
				                          _url, 
				                          ReqStoreGoldsTag, 
				                          20, 
				                          false, 
				                          false);
			}else{
				FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Warnning, Localization.Localize("input_integer"));
			}
		} else {
			FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize("input_null"));
		}
	}

	private void dealMsg(string responeStr,int requestTag){
		if (responeStr == null || responeStr == string.Empty) {
			return;
		}
		Debug.Log (responeStr);
		Hashtable ht = (Hashtable)Json.jsonDecode(responeStr); 
		
		// Defaults to 1, so a reply with no ret key takes the failure branch.
		int ret = 1;
		if(ht.ContainsKey("ret")){
			ret=int.Parse(ht["ret"].ToString());
		}
		
		string msg=string.Empty;
		if (ht.ContainsKey("msg")) {
			msg = ht["msg"].ToString();
		}
		
		Debug.Log("ret="+ret+"msg="+msg);
		if(ret==0){
			if(ht.ContainsKey("bank")){
				myBankGolds = ht["bank"].ToString();
			}
			if(ht.ContainsKey("golds")){
				myGameGolds = ht["golds"].ToString();
			}
			
			// Example: bank "500" and game "1200" give "Success\nNow Bank: 500\nNow Game: 1200".
			msg = "Success\nNow Bank: "+myBankGolds+"\nNow Game: "+myGameGolds;
			// Parses myGameGolds as a long. When the reply had no golds key, this is the value
			// stored by an earlier reply.
			GardeVio.HallInfo.instance.player.golds = long.Parse(myGameGolds);
			Global.reloadUserInfo();
			
			InputStore.GetComponent<UIInput>().text = string.Empty;
			InputGetOut.GetComponent<UIInput>().text = string.Empty;
			
			FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Message, msg,true,false,string.Empty,string.Empty);
		}else{
			//show fail
			FPAlert.show(gameObject, "success", FPAlert.AlertStyle.Message, msg,true,false,string.Empty,string.Empty);
		}
	}

	private void getFriendList (){
		string _url = Configs.HttpServerUrl + "/main/friendlist.php?rand="+FPDateUtils.getTimeStamp(System.DateTime.Now)+"&sessionKey=" + UserData.sessionKey;
		string _url2 = string.Empty;
		if (GardeVio.HallInfo.instance.player.username != null) {
			// Looks the player up by username, or by uid when username is null. The reply comes
			// back with tag 2, which equals ReqStoreGoldsTag, so it goes through dealMsg.
			_url2 = Configs.UserInfo + "?type=username&username=" + GardeVio.HallInfo.instance.player.username;
		} else {
			_url2 = Configs.UserInfo + "?type=uid&uid=" + GardeVio.HallInfo.instance.player.uid;
		}
		Debuger.oLLog("Guest Http Login URL:" + _url2);
		
		BGHttpRequest.newRequest (this, 
		                          BGHttpRequest.RequestType.TEXT, 
		                          _url2, 
		                          2, 
		                          20, 
		                          false, 
		                          false);
	}
}
