/*
 * On creation, records an open point and requests the player's props from shop.php. The reply
 * replaces FPanelData.MyWorkCardList, and OnActivate is then sent to the MyTools tab. Setting
 * infoType checks the matching tab's checkbox, and none falls back to the base info tab.
 * Destroying the object records the matching close point.
 */
using UnityEngine;

public class FPStartPerInfo : MonoBehaviour,BGIRequestResult {
	private const int FPMyToolsREQTag = 1;
	/// <summary>
	/// none is the default of _infoType and selects the same tab as BaseInfo.
	/// </summary>
	public enum FPanelInfoType{
		BaseInfo=0,
		PersonBank=1,
		MyTools=2,
		none=3
	}


	public GameObject checkTabs;///左边 tabs按钮


	private FPanelInfoType _infoType= FPanelInfoType.none;
	//=============
	// private API
	//=============
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag){		

		Debuger.oLLog (responeStr);
		
		Debug.Log(responeStr);
		

		if (requestTag == FPMyToolsREQTag) {//请求道具表
			FPanelData.MyWorkCardList = new System.Collections.ArrayList();
			// Expects a props array of objects; Convert.ToString turns a missing field into an
			// empty string rather than null.
			foreach (System.Collections.Hashtable p in (System.Collections.ArrayList)JsonExt.hashtableFromJson(responeStr)["props"]) {
				FPanelData.MyWorkCardList.Add(new FPWorkCardItem { pid = System.Convert.ToString(p["pid"]), upid = System.Convert.ToString(p["upid"]), name = System.Convert.ToString(p["name"]),
					purpose = System.Convert.ToString(p["purpose"]), icon = System.Convert.ToString(p["icon"]), timelen = System.Convert.ToString(p["timelen"]), today = System.Convert.ToString(p["today"]) });
			}
			// DontRequireReceiver keeps Unity from logging an error when the MyTools child has no
			// OnActivate method.
			checkTabs.transform.FindChild("MyTools").SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
		}
	}
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag==FPMyToolsREQTag) {
			Debuger.log("FPMyToolsREQTag REQ  fail!");
		}
	}
	void BGIRequestResult.requestSuccessedTexture(Texture texture, int requestTag){}
	//==============
	// public API
	//==============
	public FPanelInfoType infoType{
		get{
			return _infoType;
		}
		set{
			_infoType = value;

			switch(_infoType){
			case FPanelInfoType.BaseInfo:
				checkTabs.transform.FindChild("BaseInfoBt").GetComponent<UICheckbox>().isChecked = true;
				break;
			case FPanelInfoType.PersonBank:
				checkTabs.transform.FindChild("MyBankBt").GetComponent<UICheckbox>().isChecked = true;
				break;
			case FPanelInfoType.MyTools:
				checkTabs.transform.FindChild("MyTools").GetComponent<UICheckbox>().isChecked = true;
				break;
			case FPanelInfoType.none:
				checkTabs.transform.FindChild("BaseInfoBt").GetComponent<UICheckbox>().isChecked = true;
				break;
			}
		}

	}
	private void OnDestroy(){
		TelnoRix.setPoint ("PersonalInfo", "close", "游戏操作");
	}

	private void Awake(){
		TelnoRix.setPoint ("PersonalInfo", "open", "游戏操作");

		string _getPropsUrl = Configs.HttpServerUrl+"/mobile/shop.php?"+
			                                                            "ac=myprops" +
			                                                            "&device=" + BGTools.GetDeviceLoginModel() +
			                                                            "&sk=" + UserData.sessionKey;
		Debuger.oLLog (_getPropsUrl);
		BGHttpRequest.newRequest(this,
		                         BGHttpRequest.RequestType.TEXT,
		                         _getPropsUrl,
		                         FPMyToolsREQTag,
		                         20,
		                         false,
		                         false);
	}
}
