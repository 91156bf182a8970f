/*
 * Lists the player's owned items in a grid. Start publishes the instance and calls MyProplistUrl,
 * which HallVIPInfo calls again after a claim to refresh the list. MyProplistUrl shows the shop's
 * loading overlay, destroys existing rows, requests the list and parses the reply as a JSON
 * object. AnayMyPropData then makes one "Hall/myItem" row per "vipcard" entry, followed by one per
 * "sngcard" entry. It shows the empty tip when both arrays are empty.
 */
using UnityEngine;
using System.Collections;
using GardeVio;
using System;

public class MyPropItemPanel : MonoBehaviour {


    public Transform grid;

    public GameObject nullTips;

    public static MyPropItemPanel intance = null;

	// Use this for initialization
	void Start () {
        intance = this;
        MyProplistUrl();
	}

    public void  MyProplistUrl()
    {
        if (FP_ShopManger.Instance.loadingParent.gameObject != null)
            FP_ShopManger.Instance.loadingParent.gameObject.SetActive(true);
        if (grid.childCount > 0)
        {
            for (int i = 0; i < grid.childCount; i++)
            {
                GameObject childItem = grid.GetChild(i).gameObject;
                // Unity destroys objects at the end of the frame, so childCount and the indexes
                // stay stable during this loop.
                Destroy(childItem);
            }
        }
        string Url = Configs._default_HttpServerUrl + "/main/salary.php?ac=list&sk=" + UserData.sessionKey;
        Debuger.oLLogError("myPropUrl=" + Url.Substring(0, Url.LastIndexOf("&sk=")));
        BGHttpRequest.simpleRequest(new HttpRequestCallBack((data) =>
        {
            if (FP_ShopManger.Instance.loadingParent.gameObject != null)
                FP_ShopManger.Instance.loadingParent.gameObject.SetActive(false);
            if (data == null)
                return;
            string str = data.ToString();
            if (string.IsNullOrEmpty(str))
                return;

            Hashtable hm = JsonExt.hashtableFromJson(str);
            AnayMyPropData(hm);
        }), BGHttpRequest.RequestType.TEXT, Url, false, false);

    }
	void AnayMyPropData(Hashtable data)
    {
        UnityEngine.Debug.LogError("AnayMyPropData---" + JsonExt.toJson(data));
        // Both keys must hold arrays.
        ArrayList vipList = data["vipcard"] as ArrayList;
        ArrayList sngdatalist = data["sngcard"] as ArrayList;

        // Shared by both loops, so ticket rows continue below VIP rows. With two VIP cards, those
        // sit at 0 and -120 and the first ticket row at -240.
        float yy = 0f;
        if (vipList.Count > 0 || sngdatalist.Count > 0)
        {
            nullTips.SetActive(false);
        }
        else
        {
            nullTips.SetActive(true);
            nullTips.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.instance.Get("nulltips");
        }

        if (vipList.Count > 0)
        {

            for (int i = 0; i < vipList.Count; i++)
            {
                Hashtable vipdatas = (Hashtable)vipList[i];
                MyPropItemInfo.myPropInfo vipItem = new MyPropItemInfo.myPropInfo();
                GameObject Item = (GameObject)Instantiate(Resources.Load("Hall/myItem"));
                Item.transform.parent = grid;
                Item.transform.localScale = Vector3.one;
                Item.transform.localPosition = new Vector3(0, yy, 0);

                vipItem.upid = Convert.ToString(vipdatas["upid"]);
                vipItem.pid = Convert.ToInt32(vipdatas["pid"]);


                vipItem.name = Convert.ToString(vipdatas["name"]);
                vipItem.amount = Convert.ToInt32(vipdatas["amount"]);
                vipItem.deadline = Convert.ToString(vipdatas["deadline"]);
                // For VIP cards, purpose is an array joined one line per item with a trailing
                // newline. For ticket cards it is a single string.
                ArrayList purposeList = (ArrayList)vipdatas["purpose"];
                for (int j = 0; j < purposeList.Count; j++)
                {
                    vipItem.purpose = vipItem.purpose + purposeList[j].ToString() + "\n";
                }
                MyPropItemInfo idcScript = Item.GetComponent<MyPropItemInfo>();
                // Assigning this runs MyPropItemInfo's setter, which picks the row layout from the
                // pid.
                idcScript.MypropInfo = vipItem;
                yy -= 120f;
            }
        }
        if (sngdatalist.Count > 0)
        {
            for (int i = 0; i < sngdatalist.Count; i++)
            {
                Hashtable sngdatas = (Hashtable)sngdatalist[i];
                MyPropItemInfo.myPropInfo sngItem = new MyPropItemInfo.myPropInfo();
                GameObject Item = (GameObject)Instantiate(Resources.Load("Hall/myItem"));
                Item.transform.parent = grid;
                Item.transform.localScale = Vector3.one;
                Item.transform.localPosition = new Vector3(0, yy, 0);
                sngItem.upid = Convert.ToString(sngdatas["upid"]);
                sngItem.pid = Convert.ToInt32(sngdatas["pid"]);
                sngItem.name = Convert.ToString(sngdatas["name"]);
                sngItem.amount = Convert.ToInt32(sngdatas["amount"]);
                sngItem.deadline = Convert.ToString(sngdatas["deadline"]);
                sngItem.purpose = Convert.ToString(sngdatas["purpose"]);

                MyPropItemInfo idcScript = Item.GetComponent<MyPropItemInfo>();
                idcScript.MypropInfo = sngItem;
                yy -= 120f;
            }
        }
    }
}
