/*
 * Drives one row of the player's owned items list. Assigning workCardItem after setting buyType
 * fills the labels, the remaining-time text, the button visibility and the icon sprite. The button
 * calls useTool, which sends a useprops request. requestSuccessed passes the reply to analyzeData,
 * which on success credits bonus stones, marks the item used today and reloads user info.
 */
using System.Collections;
using UnityEngine;

public class FPMyToolItemDr : MonoBehaviour, BGIRequestResult
{
	public enum BuyType
	{
		chip,
		workCard,
		none
	}

	/// <summary>
	/// Tag for the useprops request; replies with any other tag are ignored.
	/// </summary>
	private const int FPMyToolsREQTag = 1;

	public BuyType buyType = BuyType.none;

	public GameObject Card_Icon;

	public GameObject Card_info;

	public GameObject Card_name;

	public GameObject Card_state;

	public GameObject Card_timeLen;

	private FPPayItem _fpPayItem;

	private FPWorkCardItem _workCardItem;

	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		Debuger.oLLog(responeStr);
		if (requestTag == FPMyToolsREQTag)
		{
			analyzeData(responeStr);
		}
	}

	void BGIRequestResult.requestFail(int requestTag)
	{
		if (requestTag == FPMyToolsREQTag)
		{
			Debuger.log("FPMyToolsREQTag REQ  fail!");
		}
	}

	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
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
			UIFilledSprite icon = Card_Icon.GetComponent<UIFilledSprite>();
			icon.atlas = icon.atlas;
			getTypeName(icon);
			icon.MakePixelPerfect();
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
			// Icon "10" shows as unlimited; any other icon shows remain, timelen and day, for
			// example with timelen 7.
			if (_workCardItem.icon == "10")
			{
				Card_timeLen.GetComponent<UILabel>().text = Localization.Localize("unlimited");
			}
			else
			{
				Card_timeLen.GetComponent<UILabel>().text = Localization.Localize("remain") + _workCardItem.timelen + Localization.Localize("day");
			}
			// With no upid the button is hidden. With today "0" the button stays and Card_state is
			// hidden. Any other today value hides the button.
			if (_workCardItem.upid == string.Empty)
			{
				transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			}
			else if (_workCardItem.today == "0")
			{
				Card_state.SetActive(false);
			}
			else
			{
				transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			}
			UIFilledSprite icon = Card_Icon.GetComponent<UIFilledSprite>();
			icon.atlas = icon.atlas;
			getTypeName(icon);
			icon.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Maps the active item's icon number to a sprite: chip reads the pay item, workCard reads the
	/// work card, and none returns with no change. Numbers outside 0 to 22 leave the sprite
	/// unchanged, and a non-numeric icon makes int.Parse throw.
	/// </summary>
	private void getTypeName(UIFilledSprite icon)
	{
		int iconNum = 0;
		if (buyType == BuyType.chip)
		{
			iconNum = int.Parse(_fpPayItem.icon);
		}
		else
		{
			if (buyType != BuyType.workCard)
			{
				return;
			}
			iconNum = int.Parse(_workCardItem.icon);
		}
		switch (iconNum)
		{
		case 0:
			icon.spriteName = "FPanel_chip0";
			break;
		case 1:
			icon.spriteName = "FPanel_chip1";
			break;
		case 2:
			icon.spriteName = "FPanel_chip2";
			break;
		case 3:
			icon.spriteName = "FPanel_chip3";
			break;
		case 4:
			icon.spriteName = "FPanel_chip4";
			break;
		case 5:
			icon.spriteName = "FPanel_chip5";
			break;
		case 6:
			icon.spriteName = "FPanel_stone";
			break;
		case 7:
			icon.spriteName = string.Empty;
			break;
		case 8:
			icon.spriteName = string.Empty;
			break;
		case 9:
			icon.spriteName = string.Empty;
			break;
		case 10:
			icon.spriteName = "FPanel_Paycard_white";
			break;
		case 11:
			icon.spriteName = "FPanel_Paycard_blue";
			break;
		case 12:
			icon.spriteName = "FPanel_Paycard_green";
			break;
		case 13:
			icon.spriteName = "FPanel_Paycard_yellow";
			break;
		case 14:
			icon.spriteName = "FPanel_Paycard_red";
			break;
		case 15:
			icon.spriteName = "FPanel_Paycard_orange";
			break;
		case 16:
			icon.spriteName = "FPanel_Paycard_violet";
			break;
		case 17:
			icon.spriteName = string.Empty;
			break;
		case 18:
			icon.spriteName = string.Empty;
			break;
		case 19:
			icon.spriteName = string.Empty;
			break;
		case 20:
			icon.spriteName = "FPanel_expressions_pkg";
			break;
		case 21:
			icon.spriteName = "FPanel_expressions_pkgmac";
			break;
		case 22:
			icon.spriteName = string.Empty;
			break;
		}
	}

	public void buyButtonOnClick()
	{
		useTool();
	}

	private void useTool()
	{
		// The request carries upid, pid, the device model and the session key; only the part
		// without the session key is logged.
		string logText = Configs.HttpServerUrl + "/mobile/shop.php?ac=useprops&upid=" + _workCardItem.upid + "&pid=" + _workCardItem.pid + "&device=" + BGTools.GetDeviceLoginModel();
		string text = logText + "&sk=" + UserData.sessionKey;
		Debuger.oLLog(logText);
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, text, FPMyToolsREQTag, 20f);
	}

	public void changeSprite(UIFilledSprite spr, UIAtlas atlas, string spriteName)
	{
		spr.atlas = atlas;
		spr.spriteName = spriteName;
	}

	public void analyzeData(string str)
	{
		Hashtable hashtable = JsonExt.hashtableFromJson(str);
		string state = hashtable["state"].ToString();
		// Success is state "1" in this reply; a missing state key throws on ToString.
		if (state == "1")
		{
			// These results are discarded, but the lookups and parses still throw when a key is
			// missing or not numeric, before any state changes.
			hashtable["upid"].ToString();
			hashtable["pid"].ToString();
			int.Parse(hashtable["bonuscharms"].ToString());
			long.Parse(hashtable["bonuschips"].ToString());
			// bonusstones is optional and is credited only when present.
			if (hashtable.ContainsKey("bonusstones"))
			{
				GardeVio.HallInfo.instance.player.stones += int.Parse(hashtable["bonusstones"].ToString());
			}
			transform.FindChild("ButtonBuy").gameObject.SetActive(false);
			Card_state.SetActive(true);
			// Setting today to "1" means a later rebuild of this row through the setter hides the
			// button.
			_workCardItem.today = "1";
			Global.reloadUserInfo();
		}
		else
		{
			FPAlert.show(base.gameObject, "null", FPAlert.AlertStyle.Warnning, Localization.Localize("failure"));
		}
	}
}
