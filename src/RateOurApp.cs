/*
 * Rate-the-app dialog. Awake wires OK and Cancel and requests the label text. Until a reply
 * containing sign arrives, Update fills the label with five random digits every frame. OK opens
 * rateurl from the configs when it is present, and both buttons destroy the dialog.
 */
using UnityEngine;
using System.Collections;
using GardeVio;

public class RateOurApp : MonoBehaviour
{
	public GameObject ok;
	public GameObject cancel;

	public UILabel sign;

	bool result = false;

	void Awake()
	{
		UIEventListener.Get (ok).onClick = OnOK;
		UIEventListener.Get (cancel).onClick = OnCancel;

		//获取label信息
		BGHttpRequest.simpleRequest (requestSuccess, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/mobile/rateapp.php?sk=" + UserData.sessionKey,false,false);
		Debug.Log(Configs.HttpServerUrl + "/mobile/rateapp.php");

	}

	private void requestSuccess(object data)
	{
		//解析数据信息
		if(data == null){ OnCancel(null);return;}
		Hashtable info = JsonExt.hashtableFromJson(data.ToString());
		if(info != null && info.Contains("sign")){
			result = true;
			sign.text = info["sign"].ToString();
		}
	}

	void OnOK(GameObject go)
	{
		//打开配置里面的rateurl
		Debuger.log ("Start Rate App.");
		if(UserData.configs.Contains("rateurl")){
			object rateUrl = UserData.configs["rateurl"];
			if(rateUrl != null){
				Debuger.log("Rate Url:" + rateUrl.ToString());
				Application.OpenURL(rateUrl.ToString());
			}
		}else{
			Debuger.log("Have no rate Url.");
		}
		Destroy(gameObject);
	}


	static void DataBack(string data)
	{
	}



	void OnCancel(GameObject go)
	{
		Destroy(gameObject);
	}

	void Start()
	{
		DepthManager.SET_FLOAT(gameObject, false);
	}

	void OnDestroy()
	{
		DepthManager.DEL_FLOAT(gameObject);
	}

	void Update()
	{
		if(!result) {
			string str = "";
			for (int i = 0; i < 5; i++)
			{
				// Random.Range with int arguments excludes the maximum, so each digit is 0 to 8.
				str += Random.Range(0, 9).ToString();

			}
			sign.text = str;
		}
	}
}
