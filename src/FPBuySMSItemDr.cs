/*
 * Lets the player buy an item paid by SMS through the native bridge. FPBuySMSItem holds the item's
 * strings, and assigning one to FPBuySMSItemDr.SmsItem fills the card labels. OnClickItem sends
 * the item to bridge call 7. The reply, handled in OnPaySMSOrder, either shows a message or
 * triggers an order fetch from a URL. That HTTP reply, tagged 1, goes through requestSuccessed to
 * AnalayzeSmsInfo, which passes the order id, number and command to bridge call 101.
 */
using System;
using System.Collections;
using GardeVio;
using UnityEngine;

/// <summary>
/// Plain holder of string fields for one SMS item; ToString lists every field for logging.
/// </summary>
public class FPBuySMSItem
{
	private string channel;

	private string iconType;

	private string requestUrl;

	private string callbackUrl;

	private string payId;

	private string price;

	private string golds;

	private string iconItem;

	private string name;

	private string payCode;

	private string description;

	public string Channel
	{
		get
		{
			return channel;
		}
		set
		{
			channel = value;
		}
	}

	public string IconType
	{
		get
		{
			return iconType;
		}
		set
		{
			iconType = value;
		}
	}

	public string RequestUrl
	{
		get
		{
			return requestUrl;
		}
		set
		{
			requestUrl = value;
		}
	}

	public string CallbackUrl
	{
		get
		{
			return callbackUrl;
		}
		set
		{
			callbackUrl = value;
		}
	}

	public string PayId
	{
		get
		{
			return payId;
		}
		set
		{
			payId = value;
		}
	}

	public string Price
	{
		get
		{
			return price;
		}
		set
		{
			price = value;
		}
	}

	public string Golds
	{
		get
		{
			return golds;
		}
		set
		{
			golds = value;
		}
	}

	public string IconItem
	{
		get
		{
			return iconItem;
		}
		set
		{
			iconItem = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public string PayCode
	{
		get
		{
			return payCode;
		}
		set
		{
			payCode = value;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}

	public override string ToString()
	{
		return string.Format("[FPBuySMSItem: channel={0}, iconType={1}, requestUrl={2}, callbackUrl={3}, payId={4}, price={5}, golds={6}, iconItem={7}, name={8}, payCode={9}, description={10}]", channel, iconType, requestUrl, callbackUrl, payId, price, golds, iconItem, name, payCode, description);
	}
}
public class FPBuySMSItemDr : MonoBehaviour, BGIRequestResult
{
	private const int smsInfoTag = 1;

	public UISprite cardIcon;

	public UILabel cardInfo;

	public UILabel cardName;

	public UILabel cardPrice;

	private FPBuySMSItem smsItem;

	/// <summary>
	/// Setting the item refreshes the labels at once; setting null leaves them as they were.
	/// </summary>
	public FPBuySMSItem SmsItem
	{
		get
		{
			return smsItem;
		}
		set
		{
			smsItem = value;
			ShowItemInfo();
		}
	}

	public void ShowItemInfo()
	{
		if (smsItem != null)
		{
			cardIcon.spriteName = itemIcon(smsItem.IconItem);
			cardInfo.text = smsItem.Description;
			cardName.text = smsItem.Name;
			cardPrice.text = "￥" + smsItem.Price;
		}
	}

	/// <summary>
	/// Uses the last character of the icon string as the suffix, so "item3" gives "chouma3". An
	/// empty string makes Substring throw, and null throws too.
	/// </summary>
	private string itemIcon(string iconStr)
	{
		return "chouma" + iconStr.Substring(iconStr.Length - 1);
	}

	public void OnClickItem()
	{
		Debuger.oLLog("OnClickItem=" + smsItem);
		if (smsItem != null)
		{
			// The JSON is built by string concatenation, with each field value inserted verbatim
			// between quotes.
			ExternalInterface.callExtern(7, OnPaySMSOrder, "{\"ProductName\":\"" + smsItem.Name + "\", \"Price\":\"" + smsItem.Price + "\", \"ProductID\":\"" + smsItem.PayId + "\", \"uid\":\"" + GardeVio.HallInfo.instance.player.uid + "\", \"url\":\"" + smsItem.RequestUrl + "\", \"icon\":\"" + smsItem.IconType + "\",\"paycode\":\"" + smsItem.PayCode + "\"}");
		}
	}

	private void OnPaySMSOrder(string data)
	{
		Debuger.oLLog("OnPaySMSOrder=" + data);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		// A missing status or type key yields null from the Hashtable indexer, so ToString throws
		// before any branch runs.
		Hashtable hashtable = JsonExt.hashtableFromJson(data);
		string text = hashtable["status"].ToString();
		string text2 = hashtable["type"].ToString();
		if (!string.IsNullOrEmpty(text2) && !string.IsNullOrEmpty(text))
		{
			// For type "mobile", only status "0" shows the reply's msg on the shop manager; other
			// statuses do nothing.
			if (text2 == "mobile")
			{
				if (text == "0")
				{
					FPAlert.showLabel(FP_ShopManger.Instance.gameObject, string.Empty, FPAlert.AlertStyle.Message, hashtable["msg"].ToString());
				}
			}
			else
			{
				// Any other type requests the reply's url with tag 1, and the answer arrives in
				// requestSuccessed.
				string text3 = hashtable["url"].ToString();
				Debuger.oLLog("sms_http_url = " + text3);
				BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, text3, 1, 20f);
			}
		}
	}

	private void AnalayzeSmsInfo(string data)
	{
		Debuger.oLLog("sms_info=" + data);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		Hashtable hashtable = JsonExt.hashtableFromJson(data);
		if (hashtable != null)
		{
			string value = hashtable["status"].ToString();
			// Only status "0" with a result table forwards the order, and this bridge call has no
			// reply handler.
			if ("0".Equals(value))
			{
				Hashtable hashtable2 = hashtable["result"] as Hashtable;
				if (hashtable2 != null)
				{
					string text = hashtable2["OrderId"].ToString();
					string text2 = hashtable2["number"].ToString();
					string text3 = hashtable2["cmd"].ToString();
					ExternalInterface.callExtern(101, null, "{\"orderId\":\"" + text + "\", \"number\":\"" + text2 + "\", \"cmd\":\"" + text3 + "\"}");
				}
			}
		}
	}

	public void requestSuccessed(string responeStr, int requestTag)
	{
		if (requestTag == 1)
		{
			AnalayzeSmsInfo(responeStr);
		}
	}

	public void requestSuccessedTexture(Texture texture, int requestTag)
	{
	}

	public void requestFail(int requestTag)
	{
	}
}
