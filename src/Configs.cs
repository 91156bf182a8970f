/*
 * Holds app-wide constants and static settings: prop type codes, server and CDN URLs, platform
 * identifiers, share text and a field-name map for friend records. The server URL is cached in
 * memory and in PlayerPrefs, together with a timestamp, so a stored value is used for up to an
 * hour before the default URL takes over. Several URL fields are built from HttpServerUrl during
 * static initialisation, so they keep whatever that property returned at that moment and do not
 * follow later changes.
 */
using System;
using UnityEngine;
using System.Collections;
public static class Configs
{
    //礼物
    public const int PROP_TYPE_GIFT = 0;
    //表情
    public const int PROP_TYPE_SMILE = 1;
    //道具赠送
    public const int PROP_TYPE_GIVE = 2;
    //夺新星
    public const int PROP_TYPE_STAR = 3;
    //开宝箱
    public const int PROP_TYPE_BOX = 4;
    public const int gid = 2;
    public const string PORP_TYPE_GIFT_SUB_CAR = "5";
    public static string HttpServerUrl{
        get{
            if(!string.IsNullOrEmpty(_HttpServerUrl))
            {
                return _HttpServerUrl;
            }
            // The in-memory value was empty, so fall back to the copy stored by the setter.
            _HttpServerUrl = PlayerPrefs.GetString("HttpServerUrl",null);
            // The stored URL is used only if fewer than 3600 seconds have passed since urlTime.
            // For example, if it was stored at second 1000, a read at 4000 gives 3000 and returns
            // it, while a read at 4700 gives 3700 and falls through to the default.
            if(!string.IsNullOrEmpty(_HttpServerUrl)&&(int)FPDateUtils.ConvertDateTimeInt(DateTime.Now) - urlTime < 3600)
            {
                return _HttpServerUrl;
            }
            // Clearing the field means the next read checks PlayerPrefs and the age again instead
            // of returning the expired value.
            _HttpServerUrl = null;
            return _default_HttpServerUrl;
        }
        set{
            _HttpServerUrl = value;
            PlayerPrefs.SetString("HttpServerUrl", value);
            // Recording the time here starts the one-hour window that the getter checks.
            urlTime = (int)FPDateUtils.ConvertDateTimeInt(DateTime.Now);
        }
    }
   /// <summary>
   /// If the key is missing, the getter returns the current time, so the age works out to about
   /// zero and a stored URL counts as fresh.
   /// </summary>
   private static int urlTime{
        get{
            return PlayerPrefs.GetInt("urlTime",(int)FPDateUtils.ConvertDateTimeInt(DateTime.Now));
        }
        set{
            PlayerPrefs.SetInt("urlTime",value);
        }
    }
    private static string _HttpServerUrl = null;
    public static string _default_HttpServerUrl = "http://game.example";
    public static string CyradorUrl = "http://www.portal.example/index.php";
    public static string CyradorPokerUrl = "http://www.poker.example";
    
    /// <summary>
    /// Static initialisers run in order, and _HttpServerUrl and _default_HttpServerUrl are declared
    /// above, so this reads the stored or default URL once at class load.
    /// </summary>
    public static string HttpServerTencentUrl = HttpServerUrl + "/tencent/mobile/mobile.php?";
    public static string HttpServerBaiduUrl = HttpServerUrl + "/baidu/mobile.php?";
    public static string HttpServerSinaWeiBoUrl = HttpServerUrl + "/weibo/mobile.php?";
    public static string HttpServerAvatarUrl1 = HttpServerUrl + "/main/avatar.php?id=";
    /// <summary>
    /// These two always use the default server, not the cached HttpServerUrl.
    /// </summary>
    public static string HttpServerAvatarUrl = _default_HttpServerUrl + "/main/avatarfile.php?id=";
    public static string HttpServerAvatarUrlUid =  _default_HttpServerUrl + "/main/avatar.php?uid=";
    public static string CdnServer =  "http://cdn.example/texas";
    public static string UserInfo = HttpServerUrl + "/main/personal.php";
    public static int GAME_ID = 15;
    public static string AppStore_ID = "YOUR_APPSTORE_ID";    

    public static string version;
    public static string devicetype;
    public static string bundleid;
    public static string downloadURL;
    public static string TYPE_SAMSUNG = "samsung";
    public static string TYPE_AMAZON = "amazon";
    public static string platformType = "appstore";
    public static int is_ver = 1;//1 iphone 大版本号  2 3G大版本号
    /// <summary>
    /// Maps each ShareType to the platform name string used for invites.
    /// </summary>
    public static Hashtable InvitePlatform=new Hashtable()
    {
      {ShareType.SHARE_TO_QQ,     "QQ"},
		  {ShareType.SHARE_TO_QZONE,  "Qzone"},
		  {ShareType.SHARE_TO_WECHAT, "WeChat"},
		  {ShareType.SHARE_TO_WECHAT_TIMELINE, "WeChatCircle"},
      {ShareType.SHARE_TO_CONTACTS, "Contacts"}
    };
	
    public class AppShareInfo
    {
        /// <summary>
        /// The setters discard their value, so title and summary always come from the current
        /// localization.
        /// </summary>
        public static string title {get {return Localization.instance.Get("share_title");}set { }}
        public static string summary{get {return Localization.instance.Get("share_summary");}set { }}


        public const string target_url = "http://share.example/mobile/download.php";
        public const string image_url = "http://cdn.example/texas/images/mm.jpg";
	}

    /// <summary>
    /// Pairs field names with record keys; most map to themselves, but some differ, such as
    /// headImageUrl to avatar, sex to gender and chip to golds.
    /// </summary>
    public static Hashtable FRIEND = new Hashtable()
    {
        {"logindate", "logindate"},
		{"seatNum", "seatNum"},
		{"headImageUrl", "avatar"},
		{"username", "username"},
		{"name", "nickname"},		
        {"uid", "uid"},
		{"pid", "pid"},
		{"sex", "gender"},
		{"chip", "golds"},
		{"friendsbonus", "friendsbonus"},
		{"chipRank", "chipRank"},
		{"exps", "exps"},
		{"rank", "rank"},
		{"level", "level"},
		{"levelRank", "levelRank"},
        
		{"usercp", "usercp"},
		{"roomid", "roomid"},
		{"tableid", "tableid"},
		{"friendsbonus_send", "friendsbonus_send"},
		{"homeurl", "homeurl"},
		{"vip", "vip"},
    };

    private static PlatformType internalCurPlatform = PlatformType.PLATFORM_UNDEFINE;
    /// <summary>
    /// Resolved lazily on first read through ConfigPlatform; the setter ignores assignments.
    /// </summary>
    public static PlatformType curPlatformType
    {
        get
        {
            if (internalCurPlatform == PlatformType.PLATFORM_UNDEFINE)
            {
                ConfigPlatform();
            }
            return internalCurPlatform;
        }
        set { }
    }
    
    public static void ConfigPlatform()
    {
        // Always sets the Google platform, so curPlatformType never stays undefined once it has
        // been read.
        internalCurPlatform = PlatformType.PLATFORM_GOOGLE;
        
    }
}
