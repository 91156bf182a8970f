/*
 * Shows a share sheet that slides up from the bottom of the screen. It holds one button for each
 * platform in Configs.InvitePlatform. A click stores the chosen ShareType, closes the sheet and
 * hands the ShareControl's JSON to the native share call. The native result returns through
 * OnShareCallback, which uses the stored type to tell the server and the login scene which
 * platform was shared.
 */
using UnityEngine;
using System.Collections;

public class FpanelShare : MonoBehaviour
{
	public UIGrid grid;
	public GameObject singleSharePRE;
	private ShareType mShareType;
	
	void Awake ()
	{
	}
	

	void Start ()
	{	
		// The sheet starts at the bottom edge (y = -scrH/2) and then tweens 244 units up over 0.2
		// seconds.
		gameObject.transform.localPosition=new Vector3(0,-(FPanelHelper.scrH()/2),0);
		DepthManager.SET_FLOAT(gameObject,false);
		TweenPosition.Begin(this.gameObject,0.2f,new Vector3(0, 244-FPanelHelper.scrH()/2, gameObject.transform.localPosition.z));
		toInitSingleShare();
	}
	
	
	void destroyShare ()
	{
		DepthManager.DEL_FLOAT(gameObject);
		Destroy(this.gameObject);
	}

	void toInitSingleShare ()
	{
		// Existing buttons are cleared first, so calling this again does not duplicate the
		// entries.
		foreach (Transform item in grid.transform) {
			Destroy(item.gameObject);
		}
		UIDraggablePanel panel=grid.transform.parent.GetComponent<UIDraggablePanel>();
		Hashtable platforms=Configs.InvitePlatform;
		foreach (ShareType type in platforms.Keys) {
			GameObject obj=FPanelHelper.toInitPrefab(singleSharePRE,grid.transform);
			// The object name is the platform's configured value. The sprite name "share_" + name
			// is built from it, and the callback looks the same value up again.
			obj.name=platforms[type].ToString();
			ShareControl control=(ShareControl)obj.GetComponent(typeof(ShareControl));
			if(control!=null){
				control.shareType = type;
			}
			
			UISprite sp=obj.transform.FindChild("Sprite").GetComponent<UISprite>();
			sp.spriteName="share_"+obj.name;
			UIEventListener bt=obj.GetComponent<UIEventListener>();
			bt.onClick += toShareCLick;
			UIDragPanelContents conContent=obj.GetComponent<UIDragPanelContents>();
			// Each button joins the parent draggable panel so that dragging on a button scrolls
			// the list.
			conContent.draggablePanel=panel;
		}
		grid.repositionNow=true;
	}
	
	private void toShareCLick (GameObject e)
	{
		Debuger.oLLog("______@:"+e.name);
        ShareControl control = e.GetComponent<ShareControl>();
        if (control == null)
        {
            Debuger.log("this object is not a ShareControl");
            return;
        }
        if (control.shareType == ShareType.UNDEFINE)
        {
            Debuger.log("Undefine Share type");
            return;
        }
        // mShareType is kept because the share callback carries only the JSON result, not which
        // platform was chosen.
        this.mShareType = control.shareType;
        Debuger.log("FPanelShare => share type:" + control.shareType);
        destroyShare();
        ExternalInterface.ToShareApplication(control.ToJson(), OnShareCallback);
	}

    void OnShareCallback(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            Debuger.log("OnShareCallback => data is empty.");
        }
        Debuger.log("OnShareCallback : " + data);
        Hashtable retVal = JsonExt.hashtableFromJson(data);
        // Success needs a non-empty table whose "status" parses to 1. Every other result falls
        // through to the failure log. A status that is not a number makes int.Parse throw.
        if (retVal != null && retVal.Count > 0 && retVal.ContainsKey("status"))
        {
            int status = int.Parse(retVal["status"].ToString());
            if (status == 1)
            {
                ShareSDKManager.onlyOne.ToNoticeServer();
                LoginSceneManager.onlyone.SharePlatform(Configs.InvitePlatform[mShareType].ToString());
                return;
            }
        }
        Debuger.log("OnShareCallback : share failed.");
    }
	
	void Update ()
	{
		// Escape, which is the Android back key in Unity, closes the sheet.
		if (Input.GetKeyUp(KeyCode.Escape)) {
				destroyShare();
		}
	}
}
