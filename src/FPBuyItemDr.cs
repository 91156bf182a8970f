/*
 * Drives one purchasable card in a shop list. The card is either a stone pack (FPPayItem) or a
 * work card (FPWorkCardItem), chosen by buyType. buyType must be set before the item property, so
 * that the setter fills the price labels for the right kind. Clicking buy may first show a guest
 * warning; GuestBuyConfirm then sends the product to the native payment bridge through
 * ExternalInterface call 7, and the bridge's reply comes back to onPayFinish. Work cards also have
 * a server purchase path: buyGoods sends a buysalary request, and requestSuccessed passes the
 * reply to analyzeData, which records the card in FPanelData.MyWorkCardList and deducts the spent
 * currency locally.
 */
using System;
using System.Collections;
using GardeVio;
using UnityEngine;

public class FPBuyItemDr : MonoBehaviour, BGIRequestResult
{
	public enum BuyType
	{
		stone,
		vip,
		workCard,
		none
	}

	/// <summary>
	/// Tag sent with the buysalary request; requestSuccessed and requestFail ignore any other tag.
	/// </summary>
	private const int FPBuyWorkCardTag = 1;

	/// <summary>
	/// With none, neither setter fills prices, buyButtonOnClick does nothing, buyGoods sends
	/// nothing, and GuestBuyConfirm takes its work card branch.
	/// </summary>
	public BuyType buyType = BuyType.none;

	public GameObject Card_Icon;

	public GameObject Card_info;

	public GameObject Card_name;

	public GameObject Card_pricenew;

	public GameObject Card_priceold;

	public GameObject OldPriceLine;

	public GameObject hotSign;

	public GameObject buyBtn;

	private FPPayItem _fpPayItem;

	private FPWorkCardItem _workCardItem;

	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		UnityEngine.Debug.Log(responeStr);
		if (requestTag == FPBuyWorkCardTag)
		{
			analyzeData(responeStr);
		}
	}

	void BGIRequestResult.requestFail(int requestTag)
	{
		if (requestTag == FPBuyWorkCardTag)
		{
			Debuger.log("FPBuyWorkCardTag REQ  fail!");
		}
	}

	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
	}

	private void Start()
	{
		// Assigning onClick replaces any handler already set on buyButton with buyButtonOnClick.
		UIEventListener.Get(buyBtn).onClick = new UIEventListener.VoidDelegate(buyButtonOnClick);
	}

	public FPPayItem fpPayItem
	{
		get
		{
			return _fpPayItem;
		}
		set
		{
			_fpPayItem = value;
			Card_info.GetComponent<UILabel>().text = _fpPayItem.purpose;
			Card_name.GetComponent<UILabel>().text = _fpPayItem.name;
			// Prices are filled only when buyType is stone, as symbol plus amount: with symbol
			// "$", money 6 and omoney 10 the labels read "$6" and "$10".
			if (buyType == BuyType.stone)
			{
				string empty = string.Empty;
				UILabel component = Card_priceold.GetComponent<UILabel>();
				empty = _fpPayItem.symbol;
				Card_pricenew.GetComponent<UILabel>().text = empty + _fpPayItem.money + string.Empty;
				component.text = empty + _fpPayItem.omoney + string.Empty;
				// The strike line over the old price is stretched in x to its y scale times the
				// old price text length; for example, y 2 and "$10" (3 characters) give x 6.
				Vector3 localScale = OldPriceLine.transform.localScale;
				localScale.x = localScale.y * (float)component.text.Length;
				OldPriceLine.transform.localScale = localScale;
			}
			// hotSign is optional; when it is assigned, it shows only when ishot equals 1.
			if (hotSign != null)
			{
				hotSign.SetActive(_fpPayItem.ishot == 1);
			}
			UISprite component2 = Card_Icon.GetComponent<UISprite>();
			component2.atlas = component2.atlas;
			component2.MakePixelPerfect();
		}
	}

	public FPWorkCardItem workCardItem
	{
		get
		{
			return _workCardItem;
		}
		set
		{
			_workCardItem = value;
			Card_info.GetComponent<UILabel>().text = _workCardItem.purpose;
			Card_name.GetComponent<UILabel>().text = _workCardItem.name;
			// Only the work card kind fills prices here, and unlike the stone path the strike line
			// scale is left untouched.
			if (buyType == BuyType.workCard)
			{
				string empty = string.Empty;
				UILabel component = Card_priceold.GetComponent<UILabel>();
				empty = _workCardItem.symbol;
				Card_pricenew.GetComponent<UILabel>().text = empty + _workCardItem.money + string.Empty;
				component.text = empty + _workCardItem.omoney + string.Empty;
			}
			UISprite component2 = Card_Icon.GetComponent<UISprite>();
			component2.atlas = component2.atlas;
			component2.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Reads the MobileGuestNotice config and checks whether it contains the marker for this
	/// platform (iPad or PC, iPhone, otherwise Android). A missing or non-string value counts as
	/// empty, so no marker matches.
	/// </summary>
	public void buyButtonOnClick(GameObject go)
	{
		string text = UserData.configs["MobileGuestNotice"] as string;
		if (text == null)
		{
			text = string.Empty;
		}
		bool flag = false;
		if (Base.IOS_IPAD || Base.PC)
		{
			flag = text.IndexOf("IPAD") >= 0;
		}
		else if (Base.IOS_IPHONE)
		{
			flag = text.IndexOf("IPHONE") >= 0;
		}
		else
		{
			flag = text.IndexOf("ANDROID") >= 0;
		}
		if (buyType == BuyType.stone)
		{
			// Stone purchases warn guests only on platforms whose marker is in the notice;
			// everyone else goes straight to payment.
			if (UserData.loginType == UserData.LoginType.GUEST && flag)
			{
				FPAlert.show(base.gameObject, "GuestBuyConfirm", FPAlert.AlertStyle.Message, Localization.Localize("noticetitle") + "\n" + Localization.Localize("paylocalwarn"));
			}
			else
			{
				GuestBuyConfirm();
			}
		}
		else if (buyType == BuyType.workCard)
		{
			// Work cards first show a buyGoods alert with the name, then a stone cost line only
			// when pstones is not "0", a chip cost line only when pchips is not "0", then the
			// purpose. For example, pstones "50" and pchips "0" yield the name, one spend line
			// with 50, and the purpose.
			FPAlert.show(base.gameObject, "buyGoods", FPAlert.AlertStyle.Message, _workCardItem.name + ((!(_workCardItem.pstones != "0")) ? string.Empty : ("\n" + Localization.Localize("spend") + "\ud83d\udc8e:" + _workCardItem.pstones)) + ((!(_workCardItem.pchips != "0")) ? string.Empty : ("\n" + Localization.Localize("spend") + Localization.Localize("chip") + _workCardItem.pchips)) + "\n" + _workCardItem.purpose);
			// In this branch guests are warned whatever the platform marker says.
			if (UserData.loginType == UserData.LoginType.GUEST)
			{
				FPAlert.show(base.gameObject, "GuestBuyConfirm", FPAlert.AlertStyle.Message, Localization.Localize("noticetitle") + "\n" + Localization.Localize("paylocalwarn"));
			}
			else
			{
				GuestBuyConfirm();
			}
		}
	}

	/// <summary>
	/// Handles the bridge reply; anything without status "0" is ignored without a message.
	/// </summary>
	public void onPayFinish(string data)
	{
		Hashtable hashtable = JsonExt.hashtableFromJson(data);
		if (!hashtable.ContainsKey("status") || !(hashtable["status"].ToString() == "0"))
		{
			return;
		}
		if (buyType == BuyType.stone)
		{
			// Icon numbers of 10 or more get the props message and no user reload. Below 10, for
			// example icon "3", the code shows pay_success and reloads user info. int.Parse throws
			// if icon is not numeric.
			if (int.Parse(_fpPayItem.icon) >= 10)
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, _fpPayItem.name + Localization.Localize("pay_success_props"));
			}
			else
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, _fpPayItem.name + Localization.Localize("pay_success"));
				Global.reloadUserInfo();
			}
		}
		else if (buyType == BuyType.workCard)
		{
			if (int.Parse(_workCardItem.icon) >= 10)
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, _workCardItem.name + Localization.Localize("pay_success_props"));
			}
			else
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, _workCardItem.name + Localization.Localize("pay_success"));
				Global.reloadUserInfo();
			}
		}
	}

	public void changeSprite(UISprite spr, UIAtlas atlas, string spriteName)
	{
		spr.atlas = atlas;
		spr.spriteName = spriteName;
	}

	/// <summary>
	/// Language code passed to the bridge: 1 for zh_CN, 2 for zh_TW, 3 for any other locale.
	/// </summary>
	private void GuestBuyConfirm()
	{
		int num = 3;
		if (LocaleManager.GameSettingLang == Locale.zh_CN)
		{
			num = 1;
		}
		else if (LocaleManager.GameSettingLang == Locale.zh_TW)
		{
			num = 2;
		}
		// Callback URL for the payment, built from the server URL and the client version.
		string callbackURL = Configs.HttpServerUrl + "/mobile/payandroid.php?&ver=" + Configs.version;
		// The bridge receives productid, so it is first copied from paykey for the active kind.
		if (buyType == BuyType.stone)
		{
			_fpPayItem.productid = _fpPayItem.paykey;
		}
		else
		{
			_workCardItem.productid = _workCardItem.paykey;
		}
		Debuger.log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^" + _fpPayItem.name + _fpPayItem.money + _fpPayItem.productid + GardeVio.HallInfo.instance.player.uid + callbackURL);
		if (buyType == BuyType.stone)
		{
			// Sends name, price, product id, player uid, callback URL and language code as JSON to
			// bridge call 7, with onPayFinish as the reply handler.
			ExternalInterface.callExtern(7, onPayFinish, Json.jsonEncode(DataUtil.Hash("ProductName", _fpPayItem.name, "Price", _fpPayItem.money, "ProductID", _fpPayItem.productid, "uid", GardeVio.HallInfo.instance.player.uid, "url", callbackURL, "lang", num)));
		}
		else
		{
			ExternalInterface.callExtern(7, onPayFinish, Json.jsonEncode(DataUtil.Hash("ProductName", _workCardItem.name, "Price", _workCardItem.money, "ProductID", _workCardItem.productid, "uid", GardeVio.HallInfo.instance.player.uid, "url", callbackURL, "lang", num)));
		}
	}

	/// <summary>
	/// Stone packs get no server request here. For work cards the request carries pid, the device
	/// model and the session key, and only the part without the session key is logged.
	/// </summary>
	private void buyGoods()
	{
		string text = string.Empty;
		if (buyType == BuyType.stone)
		{
			return;
		}
		if (buyType == BuyType.workCard)
		{
			string logText = Configs.HttpServerUrl + "/mobile/shop.php?ac=buysalary&pid=" + _workCardItem.pid + "&device=" + BGTools.GetDeviceLoginModel();
			text = logText + "&sk=" + UserData.sessionKey;
			UnityEngine.Debug.Log(logText);
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, text, FPBuyWorkCardTag, 20f);
		}
	}

	/// <summary>
	/// Parses the buysalary reply. A missing or empty state changes nothing, and any state other
	/// than "0", "1" or "2" shows nothing.
	/// </summary>
	private void analyzeData(string responeStr)
	{
		Hashtable hashtable = JsonExt.hashtableFromJson(responeStr);
		string text = ((!hashtable.ContainsKey("state")) ? string.Empty : hashtable["state"].ToString());
		if (!(text == string.Empty))
		{
			string value = ((!hashtable.ContainsKey("needstones")) ? string.Empty : hashtable["needstones"].ToString());
			string empty = ((!hashtable.ContainsKey("upid")) ? string.Empty : hashtable["upid"].ToString());
			string value2 = ((!hashtable.ContainsKey("needchips")) ? string.Empty : hashtable["needchips"].ToString());
			string value3 = ((!hashtable.ContainsKey("deadline")) ? string.Empty : hashtable["deadline"].ToString());
			if (text == "0")
			{
				if (FPanelData.MyWorkCardList == null)
				{
					FPanelData.MyWorkCardList = new System.Collections.ArrayList();
				}
				FPWorkCardItem fPWorkCardItem = _workCardItem;
				fPWorkCardItem.upid = empty;
				fPWorkCardItem.deaddate = value3;
				// today is reset to "0" except for icons 20 and 21, which keep their value; the
				// owned-tools row uses today to decide whether its use button stays visible.
				if (fPWorkCardItem.icon != "20" && fPWorkCardItem.icon != "21")
				{
					fPWorkCardItem.today = "0";
				}
				FPanelData.MyWorkCardList.Add(fPWorkCardItem);
				// Currency is deducted locally only for fields the reply includes; int.Parse
				// throws if they are not numeric.
				if (!(value == string.Empty))
				{
					GardeVio.HallInfo.instance.player.stones -= int.Parse(value);
				}
				if (!(value2 == string.Empty))
				{
					GardeVio.HallInfo.instance.player.golds -= int.Parse(value2);
				}
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, Localization.Localize("buy_success") + ((!(value != string.Empty)) ? string.Empty : ("\n" + Localization.Localize("spend") + "\ud83d\udc8e:" + value)) + ((!(value2 != string.Empty)) ? string.Empty : ("\n" + Localization.Localize("spend") + Localization.Localize("chip") + value2)));
			}
			else if (text == "1")
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, Localization.Localize("buy_fail"));
			}
			else if (text == "2")
			{
				FPAlert.show(base.gameObject, "buy", FPAlert.AlertStyle.Message, Localization.Localize("money_noenough"));
			}
		}
	}
}
