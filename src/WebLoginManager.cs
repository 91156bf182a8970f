/*
 * Turns server replies into client state through a lazily created singleton. handleServerXML reads
 * the hall configuration XML. A reply containing both "error" and "action" is kept and later shown
 * as an account-lock tip. Otherwise each child of the "options" element is dispatched by its key
 * attribute to UserData, RoomData or the hall player, and every key's text is collected into the
 * table stored as UserData.configs. onListBack parses a JSON list of pay products into
 * UserData.payinfos; it caches the raw text in PlayerPrefs and falls back to that cache when the
 * reply is empty.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Security;
using System.Text;
using Mono.Xml;

/// <summary>
/// Web login manager.
/// web登陆管理
/// </summary>
public class WebLoginManager
{
	private const int guestHttpLoginRequestTag = 1;
	private const int facebookHttpLoginRequestTag = 2;
	public string sysboard = string.Empty;
	private const int xmlHttpRequestTag	= 3;
	private const int checkVerTag = 4;
		
	private static WebLoginManager _instance;
	
	/// <summary>
	/// Created on first access and then kept in the static field, so every caller shares one
	/// instance.
	/// </summary>
	public static WebLoginManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new WebLoginManager();
			}
			return _instance;
		}
	}

	public void loadAppPayInfoList()
	{
		if(UserData.payinfos.Count > 0)
		{
			return;
		}
	}
	
	/// <summary>
	/// A non-empty reply overwrites the cached copy, and an empty or null reply falls back to it;
	/// if both are empty, payinfos is left as it was.
	/// </summary>
	private void onListBack(string data)
	{
		if(data == null || data.Length == 0)
		{
			data = PlayerPrefs.GetString("loadAppPayInfoList");
		}
		else
		{
			PlayerPrefs.SetString("loadAppPayInfoList",data);
			PlayerPrefs.Save();
		}

		if (data == null || data.Length == 0)
		{
			return;
		}
		Debuger.log("########pay info back##########");
		Debuger.log(data);

		Debuger.log("########pay info back end#######");
		ArrayList list = JsonExt.arrayListFromJson(data);
		// The dictionary is rebuilt from scratch. A repeated ProductIdentifier makes Add throw,
		// which leaves only the entries added before it.
		UserData.payinfos.Clear();
		for(int i =0;i<list.Count;i++)
		{
			Debuger.oLLog("ProductID---->"+Json.jsonEncode(list[i]));
			UserData.LocalPayInfo info;
				info = new UserData.LocalPayInfo();
				info.paykey = (list[i] as Hashtable)["ProductIdentifier"].ToString();
				info.productid = (list[i] as Hashtable)["ProductID"].ToString();
				info.symbol = (list[i] as Hashtable)["PriceSymbol"].ToString();
				info.price = (list[i] as Hashtable)["Price"].ToString();
			UserData.payinfos.Add(info.paykey,info);
		}
		Debuger.oLLog("UserData.payinfos.Count:"+UserData.payinfos.Count);
	}

	/// <summary>
	/// Runs later through FrameDelayCall and shows the stored reply unless it is empty.
	/// </summary>
	private void toDelayShowLock ()
	{
		if(!lockReply.Equals(string.Empty))
		{
			LockAccountManager.toShowLockTip(lockReply, false);
		}
	}
	static public string[] inviteNum = new string[2];
	public bool aa;

	private string lockReply = string.Empty;
	public void handleServerXML(string inStr)
	{
		Debug.Log ("handleServerXMerXML=" + inStr);
		if(string.IsNullOrEmpty(inStr))
		{
			return ;
		}

		// This is a plain substring test on the raw text. A match stores the reply, schedules
		// toDelayShowLock with argument 50, and skips all parsing, so UserData.configs keeps its
		// previous value.
		if(inStr.Contains("error") && inStr.Contains("action"))
		{
			lockReply = inStr;
			FrameDelayCall.Add (toDelayShowLock , 50,null,false,false);
			return ;
		}

		Hashtable configs = new Hashtable ();
		SecurityParser parser = new SecurityParser ();
		parser.LoadXml (inStr);
		SecurityElement options = parser.ToXml ().SearchForChildByTag ("options");
		foreach (SecurityElement se in options.Children)
		{
			string key = se.Attribute("key");
			// Each option is parsed on its own: a failing handler is logged, the loop moves on,
			// and the key is still recorded in configs below.
			try
			{
				if(key.Equals("user"))
				{
					Debuger.oLLog("---------->"+se.Text);
					GardeVio.HallInfo.instance.player.fromObject(Json.jsonDecode(se.Text));
				}
				else if(key.Equals("RoomServices"))
				{
					RoomData.analyzeRoomServicesInfo(se.Text);
				}
				else if(key.Equals("TableName"))
				{
					RoomData.tablenameStr = se.Text;
				}
				else if(key.Equals("Channels"))
				{
					Debuger.oLLog("roominfoStr------"+se.Text);
					RoomData.roominfoStr = se.Text;
				}
				else if (key.Equals("pkey"))
				{
					UserData.pkey = se.Text;
				}
				else if(key.Equals("shortpkey"))
				{
					UserData.shortpkey = se.Text;
				}
				else if(key.Equals("offline"))
				{
					UserData.offline = se.Text.ToLower().Equals("true");
				}
				else if(key.Equals("ChatServices"))
				{
					RoomData.analyzeChatServicesInfo(se.Text);
				}
				else if(key.Equals("is_ver"))
				{
					Debuger.oLLog("ios审核特殊号 __0.审核中 1.上线版______:"+se.Text);
					Configs.is_ver = int.Parse(se.Text);
				}
				else if(key.Equals("mobileActiity"))
				{
					RoomData.analyzeMobileActiityInfo(se.Text);
				}
				else if(key.Equals("allChipAmountArr"))
				{
					RoomData.analyzeCoinsList(se.Text);
				}
				else if(key.Equals("pond"))
				{
					RoomData.analyzeLabaData(se.Text);
				}
			}
			catch (Exception ex)
			{
				Debuger.oLLogError(ex.ToString());
			}
			// For duplicate keys the first occurrence wins.
			if(!configs.ContainsKey(key))
			{
				configs.Add(key,se.Text);
			}
		}
		// Runs after the loop, so it sees the Channels value from this reply, or the previous
		// roominfoStr if the reply had none.
		RoomData.analyzeRoomInfo (RoomData.roominfoStr);
		UserData.configs = configs;
		// A missing key makes the Hashtable indexer return null, so these lines and the sysboard
		// cast do not throw when a key is absent.
		Debuger.oLLog(UserData.configs["platformfriends"]);
		Debuger.oLLog(UserData.configs["gamefriends"]);
		//遍历XML组装字符串并保存大厅配置信息
		
		GardeVio.HallInfo.instance.sysboard = (string)configs["sysboard"];
		// initdata holds JSON. analyzeGiftInfo receives the whole initdata string rather than just
		// its props entry.
		if (configs.ContainsKey("initdata"))
		{
			Hashtable initObj = JsonExt.hashtableFromJson(configs["initdata"] as string);
			Hashtable rooms = initObj["rooms"] as Hashtable;

			RoomData.analyzeOnlineInfo (rooms);
			Debuger.oLLog (">>>><<<<>>>><<<<>>>><<<<>>>><<<<>>>><<<<");
			if(initObj.ContainsKey("fourhour"))
			{
				GardeVio.HallInfo.instance.fourhour = initObj["fourhour"] as Hashtable;
			}
			if(initObj.ContainsKey("systime"))
			{
				GardeVio.HallInfo.instance.systime = int.Parse(initObj["systime"].ToString());
			}
			if(initObj.ContainsKey("growing"))
			{
				GardeVio.HallInfo.instance.growing = initObj["growing"] as ArrayList;
			}
			if(initObj.ContainsKey("props"))
			{
				RoomData.analyzeGiftInfo (configs["initdata"].ToString());
			}
		}

		// Receives the complete table, including keys that none of the branches above handled.
		ActivityManager.CheckForActivity (configs);
		
		Debuger.oLLog ("##################" + GardeVio.HallInfo.instance.player.salayNum);
		
		Debuger.log ("process xml success");
	}
}
