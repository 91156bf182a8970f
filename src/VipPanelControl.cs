/*
 * Shows the VIP panel: the player's level, points and progress, a list of bonus rows and a
 * privilege comparison table. loadData starts two static requests that fill shared static state.
 * processData keeps the raw privilege config in vipdata, and toGetSelVipBack fills lvArray and
 * vipRec, then asks the live panel to redraw. show waits until vipdata exists, rebuilds
 * vipLevelTable and the bonus rows, and positions vip_bonus and the table below the rows. OnClick
 * sends a claim request, and getDataBack handles the reply by updating the row and zeroing that
 * bonus in the cached vipdata.
 */
using UnityEngine;
using System.Collections;
using hs.framework.data;

public class VipPanelControl : MonoBehaviour
{
    public VipBonusLine[] lines;
    public UILabel vipLevelPoint;
    public UISprite vipLevel;
    public UILabel vipPoint;
    public VipTable table;
    public UISlider levelSlider;
    /*---------------------------------------*/
    private static VipPanelControl onlyone;
    private GameObject vipBonusObj; 
    public GameObject vipContents;
    public GameObject vip_bonus;
    /// <summary>
    /// Indexed by the bid in a claim reply to build the localization key vip_bonus_ plus this
    /// entry, so bids run 0 to 4.
    /// </summary>
    private static string[] bonusKeys = new string[5] { "lvb", "bd", "day", "week", "month" };
    private Hashtable res;
    public UIPanel contentsPanel;
    private Vector3 itemPosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Claim records from the list reply, rebuilt on each reply and read by show to make one row
    /// per record that has an icon.
    /// </summary>
    public static ArrayList vipRec = new ArrayList(); 
    /// <summary>
    /// Level, points and points total, copied from the lv, pt and sumPt keys of the list reply.
    /// </summary>
    private static string[] lvArray = new string[3];
    /// <summary>
    /// Maps each tier name found in the config to an ArrayList of VipPrivilegeInfo; it is handed to
    /// VipTable.datas.
    /// </summary>
    public Hashtable vipLevelTable = new Hashtable();
    public static string[] vipLevelArray = new string[4] { "vip1", "vip2", "vip3", "vip4" };
    private Vector3 vipPos;
    /// <summary>
    /// Raw JSON of the privilege config; null until processData stores a reply, and rewritten by
    /// getDataBack after a successful claim.
    /// </summary>
    private static string vipdata;

    void Awake()
    {
        onlyone = this;
        if (vipBonusObj == null)
        {
            vipBonusObj = Resources.Load("vip/vipBonus") as GameObject;
        }
        vipPos = new Vector3(0, -contentsPanel.clipRange.y-vip_bonus.transform.localPosition.y, 0);
    }

    void OnDestroy()
    {
        onlyone = null;
    }

	void Start () {

	    // The config is already loaded, so the panel draws right away; otherwise toCallShow
	    // schedules the draw when the list reply arrives.
	    if (vipdata != null)
	    {
            FrameDelayCall.Add(show, 3, this);
	    }
	}

    
    private void show()
    {        
        //更新vip界面表格规范的数据  
        if (vipdata == null)  //对于未充值用户返回null，需容错
	    {
	        // Re-queues itself until processData has stored the config, because show can be
	        // reached before the config reply.
	        FrameDelayCall.Add(show, 3, this);  
            return;   
	    }

        vipPoint.text = lvArray[1];
        vipLevelPoint.text = lvArray[1] + "/" + lvArray[2];
        vipLevel.spriteName = "vip_Level_" + lvArray[0];
        
        // Both strings must be non-empty before parsing; for example, pt 150 and sumPt 600 give a
        // slider value of 0.25.
        if (lvArray[2] != string.Empty && lvArray[1] != string.Empty)
        {
            levelSlider.sliderValue = float.Parse(lvArray[1]) / float.Parse(lvArray[2]);   //设置进度条
        }

        Debuger.oLLog("______vipdata:"+ vipdata);   
        res = JsonExt.hashtableFromJson(vipdata);

        vipLevelTable.Clear();

        for(int j=0; j<vipLevelArray.Length; j++)
        {
            // A tier absent from the reply gets no entry, so the table receives only the tiers
            // present.
            if (!res.ContainsKey(vipLevelArray[j])) continue;
            ArrayList levelTemp = res[vipLevelArray[j]] as ArrayList;
            ArrayList privileges = new ArrayList();
            for (int i = 0; i < levelTemp.Count; i++ )
            {
                VipPrivilegeInfo vipPri = new VipPrivilegeInfo();
                vipPri.fromObject(levelTemp[i]);
                privileges.Add(vipPri);
            }
            vipLevelTable.Add(vipLevelArray[j], privileges);
        }       
        

        // Without a vip1 tier, the bonus rows, positions and table are left as they were.
        if(!vipLevelTable.ContainsKey("vip1")) return;
            
        //更新VIP动态生成表
        int num = 0;
        // Rows made by an earlier call carry the name vipBonus(Clone) and are removed before
        // rebuilding.
        foreach(Transform t in vipContents.transform)
        {
            if (t.name == "vipBonus(Clone)")
                Destroy(t.gameObject);
        }
        for (int i=0; i<vipRec.Count; i++)
        {
            VipRecInfo info = (VipRecInfo)vipRec[i];
            // Records with no icon are skipped without advancing num, so the remaining rows stay
            // packed.
            if(info.icon == string.Empty) continue;
            GameObject tempObj = FPanelHelper.toInitPrefab(vipBonusObj, vipContents.transform);
            // Rows are 92 units apart: the first sits at 0 and the third at -184.
            itemPosition.y = -num * 92;
            tempObj.transform.localPosition = itemPosition;
        
			tempObj.GetComponent<LoadTexture>().loadURL = Configs.CdnServer+"/gift/" + info.icon + ".png";

            tempObj.GetComponent<VipBonusLine>().toInitVipBonus(info);
            num++;
        }
        
        //动态调整VIP界面位置
        Vector3 vipContetnsPos = vipContents.transform.localPosition;
        // itemPosition holds the last placed row's y; vip_bonus goes 36 below it, shifted by the
        // contents' own y. For example, a last row at -184 with contents at 0 gives -220.
        itemPosition.y = itemPosition.y - 36 + vipContetnsPos.y;
        vip_bonus.transform.localPosition = itemPosition;

        //动态调整vip对比表格位置
        Vector3 vippos=table.transform.localPosition;
        // The table starts 51.5 below vip_bonus, which is -271.5 for the example above.
        vippos.y  = itemPosition.y - 51.5f;
        table.transform.localPosition=vippos;
        table.datas = vipLevelTable;  //重置表格数据
    }
   		
    //领取按钮事件响应
    private void OnClick(GameObject go)
    {
        // The clicked button sits under a bonus line, and that line's index becomes the bid sent
        // to the server.
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].transform==go.transform.parent)
            {
                // Every UIButton on the line's button is disabled before the request goes out.
                UIButton[] buttonPressed=lines[i].button.GetComponents<UIButton>();
                foreach (UIButton item in buttonPressed)
                {
                    item.isEnabled=false;
                }
                //向后台发起领取请求
                BGHttpRequest.simpleRequest(getDataBack, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl+"/main/vip.php?ac=bonus&bid=" + i + "&sk=" + UserData.sessionKey, false, false);
                Debuger.oLLog("_____@URL:" + Configs.HttpServerUrl + "/main/vip.php?ac=bonus&bid=" + i);
                break;                
            }
        }
    }
    
    //领取vip奖励的回调
    private static void getDataBack(object data)
    {
        // User info is reloaded on every reply, whatever the outcome.
        Global.reloadUserInfo();
        Hashtable body = JsonExt.hashtableFromJson(data.ToString());
        // A rel of 0 means success; the reply's bid then selects the line, the bonus name and the
        // bonus slot.
        if (System.Convert.ToString(body["rel"]) == "0")
        {
            int id = int.Parse(body["bid"].ToString());
            if (onlyone != null)
            {
                onlyone.lines[id].labelValue.text = "0";
            }
            FPAlert.show(null, null, FPAlert.AlertStyle.Message, string.Format(Localization.Localize("getVipBonus"), Localization.Localize("vip_bonus_" + bonusKeys[id]), body["bonus"]), true, true, string.Empty, string.Empty);

            // The cached config is decoded, its bonus entry at bid is set to 0, and the config is
            // re-encoded, so later reads of vipdata see 0 there.
            body = JsonExt.hashtableFromJson(vipdata);
            (body["bonus"] as ArrayList)[id] = 0;
            vipdata = Json.jsonEncode(body);

        }
        else if (body.ContainsKey("error"))
        {
            // A server error text is shown as it arrives; any other failure gets the localized
            // receive_fail message.
            FPAlert.show(null, null, FPAlert.AlertStyle.Message, body["error"].ToString(), true, true, string.Empty, string.Empty);
        }
        else
        {
            FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.Localize("receive_fail"), true, true, string.Empty, string.Empty);
        }
    }


    /**
     * 从服务端获取Vip奖励信息
     * */
    public static void loadData()
    {
        // Both requests go out together and their replies can arrive in either order; show copes
        // with this by waiting for vipdata.
        BGHttpRequest.simpleRequest(processData, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/main/vip_privilege.php?cmd=config&sk=" + UserData.sessionKey, false, false);        
        toSelselfVip();
    }

    private static void processData(object data)
    {
        Debuger.oLLog("_____________VIP____processData");
        if (data == null) return;
        vipdata = data.ToString();
    }

    /*
     * 从服务端获取用户VIP信息
     * */
    public static void toSelselfVip()
    {
        BGHttpRequest.simpleRequest(toGetSelVipBack, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl+"/main/vip_privilege.php?cmd=list&sk="+UserData.sessionKey, false, false);
    }

    private static void toGetSelVipBack(object data)
    {                      
            if(data == null)return;
            Hashtable reply = JsonExt.hashtableFromJson(data.ToString());
            ArrayList list = reply["list"] as ArrayList;
            
            // Each value is copied only when its key is present, so a missing key keeps the
            // previous value.
            if (reply.ContainsKey("lv")) {lvArray[0] = reply["lv"].ToString();}
            if (reply.ContainsKey("pt")) {lvArray[1] = reply["pt"].ToString();}
            if (reply.ContainsKey("sumPt")) {lvArray[2] = reply["sumPt"].ToString();}
            
            vipRec.Clear();
            for(int i=0; i<list.Count; i++)
            {
                VipRecInfo vipRecInfo = new VipRecInfo();
                vipRecInfo.fromObject(list[i]);
                vipRec.Add(vipRecInfo);
            }
        
        // The redraw goes through toCallShow, so nothing is scheduled when no panel is open.
        toCallShow();
        
    }

    private static void toCallShow()
    {
        if (onlyone != null)
        {
            FrameDelayCall.Add(onlyone.show, 3, onlyone);
        }
    }

    private void upgradeVIP()
    {
        FPanelHelper.createNewPanel("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
    }

    private void vipDetailed()
    {
        // The offset is the negative of the clip region's y plus vip_bonus's local y; the
        // draggable panel moves its contents by that amount.
        Vector3 vipDetail = new Vector3(0, -contentsPanel.clipRange.y - vip_bonus.transform.localPosition.y, 0);
        contentsPanel.GetComponent<UIDraggablePanel>().MoveRelative(vipDetail);
    }

    void Update()
    {

    }
}

/*
 * VIP奖励信息
 * */
public class VipPrivilegeInfo:DependencyObject{
 
    /// <summary>
    /// Each property is kept under its own name through GET and SET, with an empty string passed as
    /// GET's default. VipTable reads icon and name for the first column, and privilege, where
    /// "True" and "False" pick a check mark or dashes.
    /// </summary>
    public string name
    {
        get { return (string)GET("name", string.Empty); }
        set { SET("name", value); }
    }
    public string privilege
    {
        get { return (string)GET("privilege", string.Empty); }
        set { SET("privilege", value); }
    }
    public string icon
    {
        get { return (string)GET("icon", string.Empty); }
        set { SET("icon", value); }
    }
  
}

/*
 * VIP领取信息
 * */
public class VipRecInfo : DependencyObject
{
    /// <summary>
    /// show reads icon to skip or load a row, then passes the whole record to
    /// VipBonusLine.toInitVipBonus.
    /// </summary>
    public string name
    {
        get { return (string)GET("name", string.Empty); }
        set { SET("name", value); }
    }
    public string icon
    {
        get { return (string)GET("icon", string.Empty); }
        set { SET("icon", value); }
    }
    /// <summary>
    /// state is read with an int cast, so the stored value has to be a boxed int.
    /// </summary>
    public int state
    {
        get { return (int)GET("state", 0); }
        set { SET("state", value); }
    }
    public string amount
    {
        get { return (string)GET("amount", string.Empty); }
        set { SET("amount", value); }
    }
    public string ac
    {
        get { return (string)GET("ac", string.Empty); }
        set { SET("ac", value); }
    }
}
