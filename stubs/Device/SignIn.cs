// Stand-ins for the Facebook and Baidu sign-in SDKs: sign-in is not available here, so no login result ever reaches LoginSceneManager.
using UnityEngine;

public static class FacebookPlugin
{
    public static void init()
    {
        Debug.Log("FacebookPlugin.init: Facebook SDK not available here");
    }

    public static void login()
    {
        Debug.Log("FacebookPlugin.login: sign-in not available here");
    }
}

public static class BaiduPlugin
{
    public static void login()
    {
        Debug.Log("BaiduPlugin.login: sign-in not available here");
    }
}
