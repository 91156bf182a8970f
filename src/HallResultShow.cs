/*
 * Shows the win or loss popup in the hall after leaving a table. InitResultInHall fills in the
 * chips taken in, the chips taken out and the net result. Buttons share the game or close the
 * popup, and a checkbox sets UserData.goldNotice. The popup registers with DepthManager on Start
 * and unregisters when destroyed.
 */
using UnityEngine;
using System.Collections;

public class HallResultShow : MonoBehaviour
{

    public UISprite ResultPic;
    public UILabel ResultChip;
    public UILabel TakeChip;
    public UILabel OutChip;
    public GameObject ShareBtn;
    public GameObject CloseBtn;
    public GameObject TipCheckBox;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(ShareBtn).onClick = OnShare;
        UIEventListener.Get(CloseBtn).onClick = CloseFunction;
        UIEventListener.Get(TipCheckBox).onClick = TipFunction;

        // Registered here and removed in OnDestroy, so the DepthManager entry lives exactly as
        // long as the popup.
        DepthManager.SET_FLOAT(gameObject, false);
    }

    void OnDestroy()
    {
        DepthManager.DEL_FLOAT(gameObject);
    }

    void Update()
    {

    }
    public void OnShare(GameObject bt)
    {
        Hashtable Ht = new Hashtable();
        // The break means only the first entry of Configs.InvitePlatform is used. If the table is
        // empty nothing is shared, but the popup still closes.
        foreach (DictionaryEntry de in Configs.InvitePlatform) { //目前只有一个
            ShareType type = (ShareType)((int)de.Key);
            Ht.Add("share_type", (int)type);
            Ht.Add("share_title", Configs.AppShareInfo.title);
            Ht.Add("share_summary", Configs.AppShareInfo.summary);
            Ht.Add("target_url", "http://download.example/mobile/download.php");
            Ht.Add("image_url", "http://images.example/texas/images/mm.jpg");
            // The share parameters are serialized to JSON and handed to the platform side.
            ExternalInterface.ToShareApplication(JsonExt.toJson(Ht));
            break;
        }
        Destroy(gameObject);
    }
    public void CloseFunction(GameObject bt)
    {
        Destroy(gameObject);
    }
    public void TipFunction(GameObject CB)
    {
        bool t = CB.GetComponent<UICheckbox>().isChecked;
        // A checked box turns the gold notice off, and an unchecked box turns it back on.
        if (t)
        {
            UserData.goldNotice = false;
        }
        else
        {
            UserData.goldNotice = true;
        }
    }
    public void InitResultInHall(long takechip, long outchip)
    {
        TakeChip.text = NumberUtil.formatLongNumber(takechip.ToString(), 2);
        OutChip.text = NumberUtil.formatLongNumber(outchip.ToString(), 2);
        // Net result is chips out minus chips in. For example, 1000 in and 1500 out gives 500,
        // shown in yellow with the win sprite. A net of zero counts as a loss and is shown in
        // gray.
        long net = outchip - takechip;
        if (net > 0)
        {
            ResultChip.color = Color.yellow;
            ResultChip.text = NumberUtil.formatLongNumber(net.ToString(),2);
            ResultPic.spriteName = "HallScene_Win";
        }
        else
        {
            ResultChip.color = Color.gray;
            ResultChip.text = NumberUtil.formatLongNumber(net.ToString(), 2);
            ResultPic.spriteName = "HallScene_Lost";
        }
    }

}
