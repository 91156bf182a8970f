/*
 * Fetches the VIP list from the server and builds one card per entry. Start sends the request and
 * shows HallTaskContralPanel's loading overlay. The callback hides the overlay and parses a JSON
 * array, and AnalyVipData turns each object into a HallVIPInfo.VIPInfo and instantiates the
 * "vipInfoContral" prefab. The static HallRequireVipUrl calls the same endpoint without building
 * any UI. It rebuilds HallInfo's dictionary of owned VIP pids and the count of claimable ones.
 */
using UnityEngine;
using GardeVio;
using System.Collections;
using System.Collections.Generic;
using System;


public class HallVipInfoPanel : MonoBehaviour
{

    void Start()
    {
        requireVipUrl();
    }

    void requireVipUrl()
    {
        string Url = Configs._default_HttpServerUrl + "/main/salary.php?ac=vipList&sk=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(callback), BGHttpRequest.RequestType.TEXT, Url, false, false);
        if (HallTaskContralPanel.intance)
            HallTaskContralPanel.intance.loading.SetActive(true);
        Debuger.oLLog("vipgiftUrl----" + Url.Substring(0, Url.LastIndexOf("&sk=")));
    }

    void callback(object data)
    {
        // The overlay is hidden before any check, so an empty or missing reply does not leave it
        // showing.
        if (HallTaskContralPanel.intance)
            HallTaskContralPanel.intance.loading.SetActive(false);
        if (data == null)
            return;
        string str = data.ToString();
        Debuger.oLLog("vipgiftData-----" + str);
        if (string.IsNullOrEmpty(str))
            return;
        ArrayList vipList = JsonExt.arrayListFromJson(str);
        AnalyVipData(vipList);
    }

    void AnalyVipData(ArrayList data)
    {
        float xx = -320f;
        float detaX = 214f;
        ArrayList vipListData = data;
        if (vipListData == null)
            return;
        // Entries that are not JSON objects are skipped without taking a slot. For example, three
        // valid entries land at x = -320, -106 and 108.
        for (int i = 0; i < vipListData.Count; i++)
        {
            Hashtable vipListInfo = vipListData[i] as Hashtable;

            if (vipListInfo == null)
                continue;

            HallVIPInfo.VIPInfo vipInfo = new HallVIPInfo.VIPInfo();
            vipInfo.chip = Convert.ToInt64(vipListInfo["golds"]);
            // A value of 1 in "isuse" means claimable and a value of 1 in "ishas" means owned. Any
            // other value gives false.
            vipInfo.isReceive = Convert.ToInt32(vipListInfo["isuse"]) == 1;
            vipInfo.isVIP = Convert.ToInt32(vipListInfo["ishas"]) == 1;
            vipInfo.vipPid = Convert.ToString(vipListInfo["pid"]);
            // props is optional. Each entry must be an object with pid and num, and the two values
            // are added to the paired lists at the same index.
            ArrayList sngData = (ArrayList)vipListInfo["props"];
            if (sngData != null)
            {
                for (int j = 0; j < sngData.Count; j++)
                {
                    Hashtable sng = sngData[j] as Hashtable;

                    string sngid = Convert.ToString(sng["pid"]);

                    int num = Convert.ToInt32(sng["num"]);
                    vipInfo.sngPidlist.Add(sngid);
                    vipInfo.sngNumlist.Add(num);
                }
            }

            CloneVipItem(xx, vipInfo);
            xx += detaX;
        }
    }

    void CloneVipItem(float posX, HallVIPInfo.VIPInfo vipInfo)
    {
        // The prefab must sit in Resources and carry HallVIPInfo. Assigning vipInfo after
        // parenting runs the card's setter, which lays the card out.
        GameObject vipObj = (GameObject)Instantiate(Resources.Load("vipInfoContral"));
        vipObj.transform.parent = transform;
        vipObj.transform.localScale = Vector3.one;
        vipObj.transform.localPosition = new Vector3(posX, 0, -5);
        vipObj.GetComponent<HallVIPInfo>().vipInfo = vipInfo;
    }

    /// <summary>
    /// Works without a panel instance. The dictionary is replaced and the count reset only after a
    /// non-empty reply, so an empty reply keeps the old values. A duplicate owned pid is stored
    /// once, but each claimable entry still adds to the count.
    /// </summary>
    public static void HallRequireVipUrl()
    {
        string Url = Configs._default_HttpServerUrl + "/main/salary.php?ac=vipList&sk=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(new HttpRequestCallBack((data) =>
        {
            if (data == null)
                return;
            string str = data.ToString();
            if (string.IsNullOrEmpty(str))
                return;

            HallInfo.instance.vipPidlist = new Dictionary<string, VipInfo>();
            ArrayList vipList = JsonExt.arrayListFromJson(str);
            HallInfo.instance.player.vipPidNum = 0;
            for (int i = 0; i < vipList.Count; i++)
            {
                Hashtable vipListInfo = vipList[i] as Hashtable;

                if (vipListInfo == null)
                    continue;

                HallVIPInfo.VIPInfo vipInfo = new HallVIPInfo.VIPInfo();
                vipInfo.isReceive = Convert.ToInt32(vipListInfo["isuse"]) == 1;
                vipInfo.isVIP = Convert.ToInt32(vipListInfo["ishas"]) == 1;
                vipInfo.vipPid = Convert.ToString(vipListInfo["pid"]);
                if (vipInfo.isVIP)
                {
                    VipInfo vif = new VipInfo();
                    vif.pid = vipInfo.vipPid;
                    vif.isReceive = vipInfo.isReceive;
                    if (!HallInfo.instance.vipPidlist.ContainsKey(vipInfo.vipPid))
                        HallInfo.instance.vipPidlist.Add(vif.pid, vif);
                    if (vipInfo.isReceive)
                        HallInfo.instance.player.vipPidNum++;
                }

            }
        }), BGHttpRequest.RequestType.TEXT, Url, false, false);

    }


}
