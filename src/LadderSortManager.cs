/*
 * On Start, requests rank.php with no=3 and the session key, under tag loadderTag. A successful
 * reply with that tag is only logged, and any failure logs its tag.
 */
using UnityEngine;
using GardeVio;

/// <summary>
/// 天梯排行
/// </summary>
public class LadderSortManager : MonoBehaviour,BGIRequestResult
{
	
	private static int loadderTag = 1;
	
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		if(requestTag == loadderTag){
			Debuger.oLLog(responeStr);
		}
	}
	
	void BGIRequestResult.requestFail(int requestTag)
	{
		Debuger.oLLog("_____________________________"+requestTag);
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		RequestForLadderSort();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void LadderClick()
	{
	}
	
	private void RequestForLadderSort(){
		// The request uses a 20-second timeout value, and its reply comes back through the
		// BGIRequestResult methods above.
		string url = Configs.HttpServerUrl+"/main/rank.php?no=3&sk="+UserData.sessionKey;
		BGHttpRequest.newRequest(this,BGHttpRequest.RequestType.TEXT, url, loadderTag, 20.0f, false,false);
	}

}
