/*
 * Reads the text typed into the InputName field and sends it to the server as the player's new
 * sign, then handles the reply in ChangeBack. An empty field gets a localized alert and no request
 * is sent. A reply with a positive status copies the returned sign into both HallInfo's player and
 * InitUserInfo, then destroys this panel. Start registers the object with DepthManager and
 * OnDestroy removes it, so the two calls stay paired.
 */
using UnityEngine;
using System.Collections;
using GardeVio;

public class FPChangeSignatureDr : MonoBehaviour {

	public GameObject InputName;

	void Start()
	{
		DepthManager.SET_FLOAT (gameObject);
	}
	void ChangeSignature()
	{
		string signature=InputName.GetComponent<UIInputSysfont>().text;
		// Null and empty text both stop here, but whitespace-only text is sent as a sign.
		if (signature == null || signature == string.Empty) 
		{
			FPAlert.show (gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize ("no_name_null"));
		} 
		else 
		{
			string url = Configs.HttpServerUrl+"/mobile/rest.php?ac=rename&sessionKey="+UserData.sessionKey+"&sign="+WWW.EscapeURL(signature);
			Debuger.oLLog(Configs.HttpServerUrl+"/mobile/rest.php?ac=rename&sign="+WWW.EscapeURL(signature));
			BGHttpRequest.simpleRequest(new HttpRequestCallBack(ChangeBack),BGHttpRequest.RequestType.TEXT, url,false,false);
		}
	}

	void ChangeBack(object data)
	{
		Debuger.oLLog("________:"+data.ToString());
		Hashtable reply=JsonExt.hashtableFromJson(data.ToString());
		if(reply.ContainsKey("status"))
		{
			int status  =int.Parse (reply["status"].ToString());
			if(status>0){
				FPAlert.show (gameObject, "success", FPAlert.AlertStyle.Message, Localization.Localize ("updateSignature_success"));
				HallInfo.instance.player.sign=reply["sign"].ToString();
				InitUserInfo.onlyOne.signature=reply["sign"].ToString();
				Destroy(gameObject);
			}else{
				FPAlert.show (gameObject, "success", FPAlert.AlertStyle.Message,Localization.Localize("updateSignature_fail"));
			}
		}
	}
	void OnDestroy(){
		DepthManager.DEL_FLOAT (gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
