using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 用户数据类 包含服务器的相关配置数据 钻石 币 VIP 本地数据等配置数据
/// </summary>
public static class UserData
{
	/// <summary>
	/// 服务器大厅初始化配置信息
	/// </summary>
	public static Hashtable configs;
	
	/// <summary>
	/// 登陆详细参数
	/// </summary>
	public static string param;
	public static string sessionKey;
	
	/// <summary>
	/// 当前拥有币的数量
	/// </summary>
	public static long gold = 0;
	private static long _enterRoomgold = 0;

	/// <summary>
	/// Write-once latch. A value is stored only while needRecordEnterRoomGold is true, which the
	/// write then clears. Other writes are dropped.
	/// </summary>
	public static long enterRoomgold
	{
		get
		{
			return _enterRoomgold;
		}
		set
		{
			if(needRecordEnterRoomGold)
			{
				_enterRoomgold = value;
				needRecordEnterRoomGold = false;
			}
		}
	}
	public static bool needRecordEnterRoomGold = false;
	
	/// <summary>
	/// 服务器参数
	/// </summary>
	public static string pkey = null;
	
	public static string sysboard = null;
	
	public static bool offline = false;
	
	public static string shortpkey = null;
	
	public static ArrayList itemsArrayList;
	
	public static int newplayer = 0;

	/// <summary>
	/// 登录方式 FACEBOOK ANNONYMOUS
	/// </summary>
	public enum LoginType
	{
		/// <summary>
		/// 未登录
		/// </summary>
		NONE			= 0,

		/// <summary>
		/// facebook登录
		/// </summary>
		FACEBOOK		= 1,
		/// <summary>
		/// 匿名登录
		/// </summary>
		GUEST			= 2,
		/// <summary>
		/// 新浪微博登录
		/// </summary>
		SINA			= 3,
		
		/// <summary>
		/// QQ登录
		/// </summary>
		QQ				= 4,
		/// <summary>
		/// GardeVio
		/// </summary>
		GardeVio		= 5,
		/// <summary>
		/// 百度
		/// </summary>
		BAIDU			= 6,
		/// <summary>
		/// 咪咪鱼
		/// </summary>
		Mmy				= 7,
		/// <summary>
		/// 360
		/// </summary>
		QIHOO360		= 8,
		/// <summary>
		/// 安智
		/// </summary>
		ANZHI			= 9		
	};

	//-----服务器参数-------
	private static LoginType _logintype = LoginType.NONE;
	/// <summary>
	/// 本地支付信息数据
	/// </summary>
	public static Dictionary<string,LocalPayInfo> payinfos = new Dictionary<string, LocalPayInfo>();

	public struct LocalPayInfo
	{
		public string paykey;
		public string price;
		public string productid;
		public string symbol;
	}
	
	/// <summary>
	/// 登录 UID
	/// </summary>
	public static string loginUid = null;
	
	/// <summary>
	/// 记录的登陆类型
	/// </summary>
	public static LoginType loginType
	{
		get
		{
			return  (LoginType)PlayerPrefs.GetInt("logintype",0);
		}
		set
		{
			PlayerPrefs.SetInt("logintype",(int)value);
		}
	}

	#region logic settings

	/// <summary>
	/// Stored as 1 or 0 without PlayerPrefs.Save.
	/// </summary>
	public static void SetOtherSetting(string key, bool v)
	{
		PlayerPrefs.SetInt(key, v ? 1 : 0);
	}
	public static bool GetOtherSetting(string key, bool defaultv=false)
	{
		return PlayerPrefs.GetInt(key, defaultv ? 1 : 0) == 1;
	}

	public static int autoLogin
	{
		get
		{
			return PlayerPrefs.GetInt("autoLogin",0);
		}
		set
		{
			PlayerPrefs.SetInt("autoLogin",value);
		}
	}
	/// <summary>
	/// Defaults when unset: autoBuy, showCardtype and autoSit are on; useNewRaise and goldNotice
	/// are off.
	/// </summary>
	public static bool autoBuy
	{
		get
		{
			return PlayerPrefs.GetInt("autoBuy",1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("autoBuy",value ? 1:0);
		}
	}

	public static bool showCardtype
	{
		get
		{
			return PlayerPrefs.GetInt("showCardtype",1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("showCardtype",value ? 1:0);
		}
	}

	public static bool useNewRaise
	{
		get
		{
			return PlayerPrefs.GetInt("useNewRaise",0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("useNewRaise",value ? 1:0);
		}
	}

	public static bool autoSit
	{
		get
		{
			return PlayerPrefs.GetInt("autoSit",1) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("autoSit",value ? 1:0);
		}
	}
	
	public static bool goldNotice
	{
		get
		{
			return PlayerPrefs.GetInt("goldNotice",0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("goldNotice",value ? 1:0);
		}
	}
	
	#endregion
	
	/// <summary>
	/// 清除登陆信息
	/// </summary>
	public static void clearLoginInfo()
	{
		//logintype 不能清空 不能清空 不能清空
		configs = null;
		param = null;
		gold = 0;
		// Takes effect, and uses up the latch, only when needRecordEnterRoomGold is set.
		enterRoomgold = 0;
		pkey = null;
		sysboard = null;
		offline = false;
		itemsArrayList = new ArrayList();
		shortpkey = null;
	}

	/// <summary>
	/// Ascending thresholds. Level i covers scores from levels[i-1] up to but not including
	/// levels[i], so 1250 is level 3 (1200 to 1299). The last entry caps the table.
	/// </summary>
	private static int[] levels = new int[]{0, 1000, 1200, 1300, 1400, 1600, 1800, 1900, 2000, 2200, 2400, 1000000000};
	
	/// <summary>
	/// 更改天梯模式战绩
	/// </summary>
	public static class Ladder
	{
		/// <summary>
		/// 获取初始获取次数
		/// </summary>
		/// <value>The ladder first init rounds.</value>
		public static int LadderFirstInitRounds
		{
			// Falls back to 10 when configs is null or lacks the key. int.Parse throws if the
			// value is not a numeric string.
			get
			{
				if (UserData.configs != null)
				{
					Debuger.oLLog("____configs___NULL:" );
					if (UserData.configs.ContainsKey("LadderFirstInitRounds"))
					{
						return int.Parse( UserData.configs["LadderFirstInitRounds"] as string);
					}
				}
				return 10;
			}
		}
		
		/// <summary>
		/// 获取天梯等级升级所需分数差值(升级一级就需要经过的分数)
		/// </summary>
		/// <returns>The level up score.</returns>
		/// <param name="lv">Lv.</param>
		public static int GetLevelUpScore(int lv)
		{
			// lv 3 gives 1300 - 1200 = 100. lv 0 gives 1 instead of reading index -1. lv 12 and
			// above is out of range.
			if(lv == 0)
			{
				return 1;
			}
			return levels[lv] - levels[lv  - 1];
		}
		
		/// <summary>
		/// 获取天梯等级升级需要经过的基本分数
		/// </summary>
		/// <returns>The level base score.</returns>
		/// <param name="lv">Lv.</param>
		public static int GetLevelBaseScore(int lv)
		{
			if(lv == 0)
			{
				return 0;
			}
			// lv 3 gives 1200, the lower bound of level 3.
			return levels[lv - 1];
		}
		
		/// <summary>
		/// Gets the level by score.
		/// </summary>
		/// <returns>The level by score.</returns>
		/// <param name="score">Score.</param>
		public static int GetLevelByScore(int score)
		{
			// Score 0 gives level 1, so level 0 only comes from negative scores. Scores at or
			// above the cap return 0.
			for(int i =0;i < levels.Length;i++)
			{
				if(score < levels[i])
				{
					return i;
				}
			}
			return 0;
		}
		
		public static long GetLevelByScore(long score)
		{
			for(int i =0;i < levels.Length;i++)
			{
				if(score < levels[i])
				{
					return i;
				}
			}
			return 0;
		}
	}
	/// <summary>
	/// Analyzes the login info. 解析大厅初始化数据
	/// </summary>
	/// <param name="loginInfoString">Login info string.</param>
	public static void analyzeLoginInfo(string loginInfoString)
	{
		Hashtable t = JsonExt.hashtableFromJson(loginInfoString);
		Debuger.oLLog("analyzeLoginInfo");
		Configs.CdnServer = (string)t["cdnserver"];
		Configs.HttpServerUrl = (string)t["appserver"];

		if (t.ContainsKey("uid"))
		{
			loginUid = t ["uid"].ToString ();
		}
		
		if(t.ContainsKey("avatarurl"))
		{
			Configs.HttpServerAvatarUrl = (string)t["avatarurl"];
		}
		if(t.ContainsKey("avatarurlbyid"))
		{
			Configs.HttpServerAvatarUrlUid = (string)t["avatarurlbyid"];
		}

        sessionKey = (string)t["sessionKey"];

		param = (string)t["param"];

		gold = long.Parse(t["golds"].ToString());
		newplayer = int.Parse(t["newplayer"].ToString());
	}
}
