using UnityEngine;

/// <summary>
/// 排行帮助类
/// </summary>
public class LadderHelp : MonoBehaviour {

	
	public WebViewObject webview;
	
	// Use this for initialization
	void Start () 
	{
		webview. Init (JsCallBack);
		
		// An 82-unit top margin in design height is scaled to the real screen. For example, with
		// scrH 640 and a 1280 px screen it becomes 164 px.
		webview.SetMargins(0,Mathf.RoundToInt(82f/FPanelHelper.scrH()*Screen.height), 0, 0);
		
		webview.LoadURL (Configs.HttpServerUrl + "/mobile/ladderhelp.php?sk="+UserData.sessionKey);
		webview.SetVisibility (true);
	}

	static void JsCallBack(string msg)
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
}
