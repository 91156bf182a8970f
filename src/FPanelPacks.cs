/*
 * Shows a one-item purchase pack with its gold amount and price, starts a platform payment when
 * confirmed, and then destroys itself. Start registers the panel as a floating layer with
 * DepthManager, and OnDestroy removes that registration. The payment result comes back later
 * through OnPayFinished, after the panel is already gone.
 */
using System.Collections;
using GardeVio;
using UnityEngine;

public class FPanelPacks : MonoBehaviour
{
	public GameObject chipObj;
	public UILabel chipLabel;
	public UILabel priceLabel;
	public PayItem item;
	void Start ()
	{
        DepthManager.SET_FLOAT(gameObject, false);
		setChipPrice();
	}
	
	/// <summary>
	/// Closing without buying still sets totalCharge to 1, because DestoyPack sets it on both
	/// paths.
	/// </summary>
	private void backBtn ()
	{
		DestoyPack();
	}

	private void toOkBtn ()
	{
        GardeVio.HallInfo.instance.player.totalCharge = 1;
        Debuger.log("buy newbia special product:" + this.item);
        PlatformTools.PayInfo op = new PlatformTools.PayInfo(Configs.curPlatformType, GardeVio.HallInfo.instance.player, this.item);
        // The panel is destroyed right after the request is issued, so the result must not depend
        // on this object.
        PlatformTools.instance.IssuePlatformPay(op, null, new PFOperationCallback(OnPayFinished), null);
		DestoyPack();
	}
	
	private void DestoyPack(){
        GardeVio.HallInfo.instance.player.totalCharge = 1;
		Destroy(gameObject);
	}

    void OnDestroy()
    {
        DepthManager.DEL_FLOAT(gameObject);
    }

    void OnPayFinished(PlatformType platform, string data)
    {
        Debuger.log("FPBuyBaiduItemDr => On pay finished.");
        if (string.IsNullOrEmpty(data))
            return;
        // Only a status of "1" counts as success, and its "data" table must hold a "msg" entry.
        // Any other status is only logged.
        Hashtable retVal = (Hashtable)JsonExt.hashtableFromJson(data);
        string status = retVal["status"].ToString();
        if (!string.IsNullOrEmpty(status) && "1".Equals(status))
        {
            Hashtable infoHt = retVal["data"] as Hashtable;
            // The alert is parented to the shop manager's object, not to this panel, which toOkBtn
            // has already destroyed.
            FPAlert.showLabel(
                FP_ShopManger.Instance.gameObject,
                string.Empty,
                FPAlert.AlertStyle.Message,
                infoHt["msg"].ToString());
        }
        else
        {
            Debuger.log("FPBuyBaiduItemDr => pay failed.");
        }
    }
	
	public void setChipPrice(){
		// If no item is assigned, the labels keep their prefab text.
		if (item == null) {
			return;
		}
		// Amounts above 99999 (six digits or more, e.g. 120000) move the chip icon and label 22.4
		// units left so the longer number fits.
		if (item.golds>99999) {
			this.chipObj.transform.localPosition=new Vector3(84.7f,-4f,0);
			this.chipLabel.transform.localPosition=new Vector3(102.8f,-6.9f,-1);
		} else {
			this.chipObj.transform.localPosition=new Vector3(107.1f,-4f,0);
			this.chipLabel.transform.localPosition=new Vector3(125.2f,-6.9f,-1);
		}
		this.chipLabel.text=item.golds.ToString();
		this.priceLabel.text="¥"+item.price;
	}
}
