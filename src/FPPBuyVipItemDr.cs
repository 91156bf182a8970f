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
}
