/*
 * Fills in one VIP card from a VIPInfo record and lets the player claim its reward over HTTP.
 * Setting vipInfo drives the whole layout: the chip amount, an icon and localized label sprite
 * chosen from the pid's last character, tip and button visibility, one row per ticket entry, and
 * the button's look. A click sends a claim request with the card's pid and the session key, then
 * shows HallTaskContralPanel's loading overlay. The callback hides the overlay, credits the bonus,
 * lowers the pending count, refreshes prop and room lists, greys the button and shows a message.
 */
using UnityEngine;
using GardeVio;
using System.Collections;
using System.Collections.Generic;
using System;

public class HallVIPInfo : MonoBehaviour
{

    public UIEventListener receiveButt;

    public UISprite vipIcon;

    public UISprite vipIconlabel;

    public UILabel chip;

    public UISprite sngIcon;

    public UILabel snglabel;

    private GameObject sngObj;


    private VIPInfo _vipInfo;
    /// <summary>
    /// Assigning null stores null and leaves the visuals as they were. The tip shows only for
    /// non-VIP cards and the claim button only for VIP cards.
    /// </summary>
    public VIPInfo vipInfo
    {
        get { return _vipInfo; }
        set
        {
            _vipInfo = value;

            if (value != null)
            {
                chip.text = NumberUtil.formatAddDou(value.chip.ToString());
                currentVipIcon(value.vipPid);
                tiplabel.gameObject.SetActive(!value.isVIP);
                receiveButt.gameObject.SetActive(value.isVIP);
                CloneSngObj(value);
                buttState(value.isVIP, value.isReceive);
            }
        }
    }

    public UILabel tiplabel;
    void Start()
    {
        receiveButt.onClick += ReceiveVipUrl;
    }

    void OnDestroy()
    {
        receiveButt.onClick -= ReceiveVipUrl;
    }

    void ReceiveVipUrl(GameObject obj)
    {
        // The log line below cuts the URL at "&sk=", so the session key is left out of the log.
        string Url = Configs._default_HttpServerUrl + "/main/salary.php?ac=get&pid=" + vipInfo.vipPid + "&sk=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(callback), BGHttpRequest.RequestType.TEXT, Url, false, false);
        if (HallTaskContralPanel.intance)
            HallTaskContralPanel.intance.loading.SetActive(true);
        Debuger.oLLog("ReceiveVipUrl----" + Url.Substring(0, Url.LastIndexOf("&sk=")));
    }

    void callback(object data)
    {
        string str = data.ToString();
        Debuger.oLLog("vipgiftData-----" + str);
        if (HallTaskContralPanel.intance)
            HallTaskContralPanel.intance.loading.SetActive(false);

        if (string.IsNullOrEmpty(str))
            return;
        Hashtable hm = JsonExt.hashtableFromJson(str);
        if (hm == null)
            return;
        // A ret of 0 is handled as success. Any other ret ends here with no message shown.
        int ret = Convert.ToInt32(hm["ret"]);
        string msg = string.Empty;
        if (ret == 0)
        {
            Hashtable config = hm["config"] as Hashtable;
            long bonus = Convert.ToInt64(config["bonus"]);
            HallInfo.instance.player.golds += bonus;
            // The decrement is guarded, so the count never drops below zero. The same branch marks
            // this pid as no longer claimable in HallInfo.vipPidlist and clears both indicators.
            if (HallInfo.instance.player.vipPidNum > 0)
            {
                HallInfo.instance.player.vipPidNum--;
                HallInfo.instance.vipPidlist[_vipInfo.vipPid].isReceive = false;
                HallTaskContralPanel.intance.hotPoint.enabled = false;
                FPFreeBtDr.freeBt_Dr.SetVipPidNum = 0;
            }
            // Each props entry needs pid and num. For example, pid "6002" with num 3 looks up
            // "vip_sng_2" and appends that name with " x3". msg starts with the bonus line when
            // the bonus is positive.
            ArrayList props = (ArrayList)config["props"];
            if (bonus > 0)
            {
                msg = string.Format(Localization.instance.Get("get_chips_ok"), bonus)+"\n";
            }
            for (int i = 0; i < props.Count; i++)
            {
                Hashtable item = props[i] as Hashtable;
                string pid = Convert.ToString(item["pid"]);
                int num = Convert.ToInt32(item["num"]);
                string sngStr = pid.Substring(pid.Length - 1, 1);
                LoginSceneManager.RefashRoomSnglist(pid, num, true);
                msg += Localization.instance.Get("vip_sng_" + sngStr) + " x" + num + "\n";
            }

            if (MyPropItemPanel.intance)
                MyPropItemPanel.intance.MyProplistUrl();
            if (HallRoomSngListManager.manager)
                HallRoomSngListManager.manager.ShowRoomList();
            // Switches the button to its already-received sprite and disables its collider, so it
            // cannot be claimed again.
            buttState(true, false);
            FPAlert.show(gameObject, string.Empty, FPAlert.AlertStyle.Message, msg, true, false, string.Empty, string.Empty);
        }
    }

    void currentVipIcon(string pid)
    {
        tiplabel.text = Localization.instance.Get("vip_tip_" + pid);
        string vipIconStr = string.Empty;
        // The pid's last character picks the sprite. A pid ending in "3" gives "vip_3", and the
        // label becomes "vip_3_cn", "vip_3_en" or "vip_3_tw" by language. Any other language
        // leaves the label sprite unchanged.
        string vipStr = pid.Substring(pid.Length - 1, 1);
        vipIcon.spriteName = "vip_" + vipStr;
        vipIconStr = vipIcon.spriteName;
        if (Localization.instance.currentLanguage == Locale.zh_CN)
        {
            vipIconlabel.spriteName = vipIconStr + "_cn";
        }
        else if (Localization.instance.currentLanguage == Locale.en_US)
        {
            vipIconlabel.spriteName = vipIconStr + "_en";
        }
        else if (Localization.instance.currentLanguage == Locale.zh_TW)
        {
            vipIconlabel.spriteName = vipIconStr + "_tw";
        }
        vipIconlabel.MakePixelPerfect();

    }

    /// <summary>
    /// Writes into the single template row. All three language branches build the same text, and
    /// any other language leaves snglabel unchanged.
    /// </summary>
    void currentSNGIcon(string pid, int num)
    {
        string sngIconStr = string.Empty;
        string sngStr = pid.Substring(pid.Length - 1, 1);
        sngIcon.spriteName = "SNG_" + sngStr;
        sngIconStr = sngIcon.spriteName;
        if (Localization.instance.currentLanguage == Locale.zh_CN)
        {
            snglabel.text = Localization.instance.Get("vip_sng_" + sngStr) + " x" + num;
        }
        else if (Localization.instance.currentLanguage == Locale.en_US)
        {
            snglabel.text = Localization.instance.Get("vip_sng_" + sngStr) + " x" + num;
        }
        else if (Localization.instance.currentLanguage == Locale.zh_TW)
        {
            snglabel.text = Localization.instance.Get("vip_sng_" + sngStr) + " x" + num;
        }
        vipIconlabel.MakePixelPerfect();

    }

    /// <summary>
    /// With no tickets the row group hides and the chip row moves to y = -30. With one ticket the
    /// row sits at -50. With more, rows start at -33 and step down 33 each, so three tickets place
    /// the template at -33 and clones at -66 and -99. sngPidlist and sngNumlist must be the same
    /// length.
    /// </summary>
    void CloneSngObj(VIPInfo value)
    {
        sngObj = sngIcon.transform.parent.gameObject;
        int ticketCount = value.sngPidlist.Count;
        sngIcon.transform.parent.gameObject.SetActive(ticketCount > 0);
        Transform chipPar = chip.transform.parent;
        float yy = 0f;
        if (ticketCount <= 0)
        {
            chipPar.localPosition = new Vector3(0,-30f,0);
        }
        else if (ticketCount > 0)
        {
            chipPar.localPosition = Vector3.zero;
            yy -= 33;
            if (ticketCount == 1)
                sngObj.transform.localPosition = new Vector3(0, -50, 0);
            else
                sngObj.transform.localPosition = new Vector3(0, yy, 0);
            yy -= 33;
            string pid = value.sngPidlist[0];
            int numItem = value.sngNumlist[0];
            currentSNGIcon(pid, numItem);
            if (ticketCount > 1)
            {
                for (int i = 1; i < ticketCount; i++)
                {
                    // The clone copies the template after it has been positioned and filled in for
                    // this ticket; the template gets the first ticket back after the loop.
                    string pidStr = value.sngPidlist[i];
                    int ticketNum = value.sngNumlist[i];
                    currentSNGIcon(pidStr, ticketNum);
                    GameObject Item = (GameObject)Instantiate(sngObj);
                    // Clones are parented to this card, not to the template's parent.
                    Item.transform.parent = transform;
                    Item.transform.localScale = Vector3.one;
                    Item.transform.localPosition = new Vector3(0, yy, 0);

                    yy -= 33;
                }
                currentSNGIcon(pid, numItem);
            }

        }

    }

    /// <summary>
    /// Non-VIP cards are left untouched, since their button is hidden. The button needs
    /// "Background" and "Label" children and a BoxCollider.
    /// </summary>
    void buttState(bool isvip, bool isreceive)
    {
        Transform buttObj = receiveButt.gameObject.transform;
        UISprite buttSprite = buttObj.FindChild("Background").GetComponent<UISprite>();
        UILabel buttlabel = buttObj.FindChild("Label").GetComponent<UILabel>();
        BoxCollider boxCollider = buttObj.GetComponent<BoxCollider>();

        if (isvip)
        {
            if (isreceive)
            {
                buttSprite.spriteName = "task_receivebutt_2";
                buttlabel.text = Localization.instance.Get("task_receive");
                boxCollider.enabled = true;
            }
            else
            {
                buttSprite.spriteName = "task_receivebutt_3";
                buttlabel.text = Localization.instance.Get("task_already_receive");
                boxCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Plain record filled by HallVipInfoPanel. sngPidlist[i] pairs with sngNumlist[i]. isReceive
    /// true means the reward can still be claimed.
    /// </summary>
    public class VIPInfo
    {
        public string vipPid = string.Empty;
        public long chip;
        public bool isVIP;
        public bool isReceive;
        public List<string> sngPidlist = new List<string>();
        public List<int> sngNumlist = new List<int>();

    }

}
