// Stand-in for ShareSDK for Unity (cn.sharesdk.unity3d). There is no social service here: it keeps what it is given and
// answers each request at once as the SDK would when nothing goes through: a share menu as cancelled, an authorisation
// or a user-info request as failed. It never reports a share or an authorisation as done.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum SharePlatformType { SinaWeibo = 1, QZone = 6, Mail = 18, SMS = 19, WeChat = 22, WeChatMoments = 23, QQ = 24 }
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }
    public enum ContentType { Image = 2 }
    public enum MenuArrowDirection { Up = 1 }

    public delegate void ShareResultEvent(ResponseState state, SharePlatformType type, Hashtable shareInfo, Hashtable error, bool end);
    public delegate void AuthResultEvent(ResponseState state, SharePlatformType type, Hashtable error);
    public delegate void GetUserInfoResultEvent(ResponseState state, SharePlatformType type, Hashtable user, Hashtable error);

    public static class ShareSDK
    {
        public static string callbackObjectName;
        public static string appKey;
        public static Hashtable platformConfigs = new Hashtable();
        public static Hashtable lastShareContent;

        public static void setCallbackObjectName(string name) { callbackObjectName = name; }
        public static void open(string appKey) { ShareSDK.appKey = appKey; }
        public static void setPlatformConfig(SharePlatformType type, Hashtable configInfo) { platformConfigs[type] = configInfo; }

        static Hashtable Error(int code, string msg)
        {
            Hashtable e = new Hashtable();
            e["error_code"] = code;
            e["error_msg"] = msg;
            return e;
        }

        public static void showShareMenu(ArrayList platforms, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
        {
            lastShareContent = content;
            if (resultHandler != null) resultHandler(ResponseState.Cancel, default(SharePlatformType), null, null, true);
        }

        public static void authorize(SharePlatformType type, AuthResultEvent resultHandler)
        {
            if (resultHandler != null) resultHandler(ResponseState.Fail, type, Error(-1, "no social service available"));
        }

        public static void getUserInfo(SharePlatformType type, GetUserInfoResultEvent resultHandler)
        {
            if (resultHandler != null) resultHandler(ResponseState.Fail, type, null, Error(-1, "no social service available"));
        }
    }
}
