using UnityEngine;
using System.Collections;

// One card of the shop's VIP tab ("Hall/VIPitemInfo").
public class FPPBuyVipItemDr : MonoBehaviour
{
    public class VipItemInfo
    {
        public string pid;
        public string price;
        public ArrayList msgArray;
    }

    public UILabel priceLabel;
    public UILabel msgLabel;
    private VipItemInfo _buyVipitem;

    /// <summary>
    /// Shows the price and the description lines, one per line.
    /// </summary>
    public VipItemInfo buyVipitem
    {
        get { return _buyVipitem; }
        set
        {
            _buyVipitem = value;
            priceLabel.text = value.price;
            string msg = string.Empty;
            for (int i = 0; value.msgArray != null && i < value.msgArray.Count; i++)
            {
                msg += (i > 0 ? "\n" : string.Empty) + value.msgArray[i];
            }
            msgLabel.text = msg;
        }
    }

    // A tap buys the card through the store, as the shop's chip items do (FPBuyBaiduItemDr).
    public void OnClickItem()
    {
        PayItem item = new PayItem { name = _buyVipitem.pid, price = _buyVipitem.price };
        PlatformTools.instance.IssuePlatformPay(new PlatformTools.PayInfo(Configs.curPlatformType, GardeVio.HallInfo.instance.player, item), null, OnPayFinished, null);
    }

    // Status "0" means paid: the balance is reloaded.
    void OnPayFinished(PlatformType platform, string data)
    {
        bool paid = "0".Equals(JsonExt.hashtableFromJson(data)["status"].ToString());
        if (paid)
            Global.reloadUserInfo();
        FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, Localization.Localize(paid ? "pay_success" : "pay_failed"));
    }
}
