/*
 * Sends login and feed requests through ExternalInterface by numeric command; each reply arrives
 * as a string at a callback.
 */
using UnityEngine;
using System.Collections;

internal static class QQPlugin {
    public static string openid;
    public static string token = null;
    public static void login() {
        ExternalInterface.callExtern(10, new ExternalInterfaceCallback(handleLogin));
    }

    public static void handleLogin(string loginJsonStr) {
        Debuger.oLLog(loginJsonStr);
        Hashtable dic = JsonExt.hashtableFromJson(loginJsonStr);
        // Token and openid are stored, and the HTTP login started, only when both keys are
        // present.
        if (dic.ContainsKey("status") && dic.Contains("token")) {
            token = dic["token"].ToString();
            openid = dic["openid"].ToString();
            LoginSceneManager.onlyone.qqHttpLogin(token,openid);
        }
    }
    public static void sendFeed(string description) {
        // Packs the description into a one-field JSON object for the call.
        string parame = Json.jsonEncode(DataUtil.Hash(new object[]{
            "description",description
        }));
        ExternalInterface.callExtern(12,new ExternalInterfaceCallback(feedFinish),parame);
    }
    public static void feedFinish(string resultString) {
        
    }
}
