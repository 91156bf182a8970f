/*
 * Shows one VIP reward row and drives its button from a VipRecInfo state code. toInitVipBonus must
 * run first: it stores the info, fills the labels and styles the button for the state, and click
 * later reads that stored state. In state 1, click requests the reward over HTTP; getDataBack then
 * credits gold or refreshes gifts and greys out the button. States 0 and 3 open the chip shop
 * instead.
 */
using UnityEngine;
using System.Collections;

public class VipBonusLine : MonoBehaviour {

    public Callback OnClick;
    public UILabel labelTitle;
    public UILabel labelValue;
    public GameObject button;
    public VipRecInfo vipInfo;
    /// <summary>
    /// Write-only shortcuts that set the label texts directly.
    /// </summary>
    public string title {
        set { labelTitle.text = value; }
    }
    public string golds {
        set { labelValue.text = value; }
    }



    void Start() {
        UIEventListener.Get(button).onClick = click;
    }

    void click(GameObject go) {
        Debuger.oLLogError("_______#:" + vipInfo.state);
        // State 1 with an empty ac does nothing. States 2 and 4, and any other codes, also do
        // nothing on click.
        if (vipInfo.state == 1) {
            if (vipInfo.ac == string.Empty) {
                return;
            } else {
                // The request carries the reward's ac code and the session key, and the reply
                // comes back to getDataBack.
                BGHttpRequest.simpleRequest(getDataBack, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/main/daily.php?ac=" + vipInfo.ac + "&sk=" + UserData.sessionKey, false,false);
            }
        } else if (vipInfo.state == 0 || vipInfo.state == 3) {
            FPanelHelper.createNewPanel("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
        }
    }

    /// <summary>
    /// ret 0 with a bonus adds it to the player's golds at once and names the reward in the alert.
    /// ret 0 without a bonus refreshes the gift list instead. Both paths end with the button
    /// disabled. ret 1 with a msg shows the server's text, and every reply that parses reloads the
    /// user info.
    /// </summary>
    void getDataBack(object data) {
        Debuger.oLLogError("_________@mge:" + data.ToString());
        Hashtable ht = JsonExt.hashtableFromJson(data.ToString());
        int ret = int.Parse(ht["ret"].ToString());
        if (ret == 0) {
            if (ht.ContainsKey("bonus")) {
                long bonus = long.Parse(ht["bonus"].ToString());
                GardeVio.HallInfo.instance.player.golds += bonus;
                FPAlert.show(null, null, FPAlert.AlertStyle.Message, string.Format(Localization.instance.Get("getVipBonus"), vipInfo.name, bonus.ToString()), true, true, string.Empty, string.Empty);
            } else {
                GiftPanelController.getGiftList();
                FPAlert.show(null, null, FPAlert.AlertStyle.Message, Localization.instance.Get("getsuccess"), true, true, string.Empty, string.Empty);
            }
            toSetBtn(Localization.instance.Get("task_already_receive"),false);
        } else if (ret == 1 && ht.ContainsKey("msg")) {
            FPAlert.show(null, null, FPAlert.AlertStyle.Message, ht["msg"].ToString(), true, true, string.Empty, string.Empty);
        }
        Global.reloadUserInfo();
    }

    public void toInitVipBonus(VipRecInfo recInfo) {
        vipInfo = recInfo;
        labelTitle.text = recInfo.name;
        // An empty or "0" amount shows a blank value rather than 0.
        if (recInfo.amount != string.Empty && recInfo.amount != "0") {
            labelValue.text = recInfo.amount;
        } else {
            labelValue.text = string.Empty;
        }
        if (recInfo.state == 1) {
            toSetBtn(Localization.instance.Get("task_receive"), true);
        } else if (recInfo.state == 2) {
            toSetBtn(Localization.instance.Get("task_already_receive"),false);
        } else if (recInfo.state == 4) {
            toSetBtn(Localization.instance.Get("vip_Privilege_enjoy"), true);
        } else {
            toSetBtn(Localization.instance.Get("vip_get_moreReward"), true);
        }
    }

    /// <summary>
    /// rec true shows the active sprite with a 150 by 40 collider. rec false greys the button to
    /// 0.67 in every channel and shrinks the collider to zero, so it no longer takes clicks.
    /// </summary>
    void toSetBtn(string labelStr, bool rec = true) {
        UISprite background = button.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel label = button.transform.FindChild("label").GetComponent<UILabel>();
        BoxCollider boxCol = button.GetComponent<BoxCollider>();
        if (rec) {
            background.color = new Color(1, 1, 1, 1);
            background.spriteName = "vipGetBtn";
            label.color = new Color(1, 1, 1, 1);
            boxCol.size = new Vector3(150, 40, 1);
        } else {
            background.color = new Color(0.67058825f, 0.67058825f, 0.67058825f, 0.67058825f);
            background.spriteName = "task_enChange";
            label.color = new Color(0.67058825f, 0.67058825f, 0.67058825f, 0.67058825f);
            boxCol.size = new Vector3(0, 0, 0);
        }
        label.text = labelStr;
    }

    void Update() {

    }
}
