/*
 * Connects the game to the ShareSDK Unity plugin. On Start it stores this instance in the static
 * onlyOne, opens the SDK and then registers a configuration table for each share platform. Share
 * content comes from the game server: ToRequestShare fetches JSON text, and RequestShareBack
 * parses it into the static share. toInitShareContents reads that value, so it must run after the
 * response has arrived. A successful share, reported through ShareResultHandler or _callback,
 * calls ToNoticeServer to report task progress, while authorization and user-info results are only
 * logged.
 */
using UnityEngine;
using System.Collections;
using System;
using cn.sharesdk.unity3d;

public class ShareSDKManager : MonoBehaviour
{
    private static string app_id = "YOUR_APP_ID";
    private static string app_key = "";
    private static string redirect_uri = "";

    private static string app_secret = "";

    public static ShareInfo share;
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static ShareSDKManager onlyOne;
    void Start()
    {
        onlyOne = this;
        // The SDK is opened before any platform configuration is registered with it.
        toInitShare();
        toInitSocialPlatform();
    }
//初始化分享平台配置信息
    private void toInitShare()
    {
        // Gives the SDK the name of the scene object that should receive its callbacks.
        ShareSDK.setCallbackObjectName("LoginSceneManager");
        // 将在Mob ShareSDK 应用并选择Unity3D平台生成的key和secret复制进去 
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");
    }
    /// <summary>
    /// 设置各社交平台应用信息
    /// 请参照文档http://wiki.mob.com/Unity3D%E6%8E%A5%E5%85%A5%E6%8C%87%E5%8D%97#.E9.9C.80.E6.B1.82.E6.9D.83.E9.99.90.E9.85.8D.E5.88.B6.E8.AF.B4.E6.98.8E 此处所需字段
    /// </summary>
    public void toInitSocialPlatform()
    {
        //从ShareSDK网站获取对应key和secret值
        //官方地址：http://www.sharesdk.cn/

        //QQ   复制进去对应的  QQ 的id
        Hashtable QQ = new Hashtable();
        QQ.Add("app_id", "YOUR_QQ_APP_ID");
        ShareSDK.setPlatformConfig(SharePlatformType.QQ, QQ);
        // QZone 分享    复制进去对应的 QQ 的app_id和key
        Hashtable Qzone = new Hashtable();
        Qzone.Add("app_id", "YOUR_QQ_APP_ID");
        // QZone takes its key from the static app_key field rather than from a literal like the
        // other entries.
        Qzone.Add("app_key", app_key);
        ShareSDK.setPlatformConfig(SharePlatformType.QZone, Qzone);


        //微信分享
        Hashtable wechat = new Hashtable();
        //设置微信AppID
        wechat.Add("app_id", "YOUR_WECHAT_APP_ID");
        ShareSDK.setPlatformConfig(SharePlatformType.WeChat,wechat);


        // 朋友圈 微信     复制进去  对应的 微信的 app_id
        Hashtable moments = new Hashtable();
        //设置微信AppID
        moments.Add("app_id", "YOUR_WECHAT_APP_ID");
        ShareSDK.setPlatformConfig(SharePlatformType.WeChatMoments,moments);

        //新浪
        Hashtable weibo = new Hashtable();
        // 复制进去对应的  微博的 key  密钥 和重定向路径
        weibo.Add("app_key", "YOUR_WEIBO_APP_KEY");
        weibo.Add("app_secret", "YOUR_WEIBO_APP_SECRET");
        weibo.Add("redirect_uri", "http://www.sharesdk.cn");
        ShareSDK.setPlatformConfig(SharePlatformType.SinaWeibo, weibo);

        //mail
        Hashtable mail = new Hashtable();
        // Mail and SMS are registered with empty tables because they need no keys.
        ShareSDK.setPlatformConfig(SharePlatformType.Mail, mail);
        //sms
        Hashtable sms = new Hashtable();
        ShareSDK.setPlatformConfig(SharePlatformType.SMS, sms);
    }




    public void ToRequestShare()
    {
        string path = @"/main/share.php?ac=share";
        string url = Configs.HttpServerUrl + path;
        Debuger.oLLog("___________#:" + url);
        // The response arrives as text in RequestShareBack.
        BGHttpRequest.simpleRequest(RequestShareBack, BGHttpRequest.RequestType.TEXT, url, false, false);
    }

    private void RequestShareBack(System.Object obj)
    {
        // On a null response share keeps whatever value it had before, which may still be null.
        if (obj == null)
        {
            return;
        }
        
        Debuger.oLLog("____ShareSDK____:" + obj.ToString());
        Hashtable info = JsonExt.hashtableFromJson(obj.ToString());
        // Each response replaces share with a new instance filled from the parsed table.
        share = new ShareInfo();
        share.fromObject(info);
    }

    public void toInitShareContents()
    {
        // Precondition: share must already be set by RequestShareBack, because every field below
        // is read from it.
        Hashtable content = new Hashtable();
        content["content"] = share.content;
        content["image"] = share.image;
        content["title"] = share.title;
        content["description"] = share.description;
        content["url"] = share.url;
        // Convert.ToString on the enum stores its name, "Image", as the content type.
        content["type"] = Convert.ToString(ContentType.Image);
        content["siteUrl"] = share.siteUrl;
        content["site"] = share.site;
        ShareResultEvent e = new ShareResultEvent(ShareResultHandler);
        // Whichever platform the player picks, its result comes back through ShareResultHandler.
        ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, e);
    }



// 点击分享按钮之后   分享的结果回调
    private void ShareResultHandler(ResponseState state, SharePlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        Debuger.oLLog("_________ShareResulthandler__@:" + state);
        // Only Success notifies the server, and Fail logs the SDK's error_code and error_msg; any
        // other state is ignored.
        if (state == ResponseState.Success)
        {
            ToNoticeServer();
            Debuger.oLLog("share result :");
            Debuger.oLLog(Json.jsonEncode(shareInfo));
        } else if (state == ResponseState.Fail)
        {
            Debuger.oLLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
    }



    private void _callback(System.Object obj)
    {
        Debuger.oLLog(")_______@@:" + obj.ToString());
        Hashtable resultDic = JsonExt.hashtableFromJson(obj.ToString());
        // A reply without a "state" key does nothing, and int.Parse throws if the value is not an
        // integer.
        if (resultDic.ContainsKey("state"))
        {
            int state = int.Parse(resultDic["state"].ToString());
            // Both 1 and 3 count as a completed share: the server is notified and the localized
            // "shareTip" message is shown over this object.
            if (state == 1 || state == 3)
            {
                Debuger.oLLog("____________ToNoticeServer______");
                ToNoticeServer();

                FPAlert.show(this.gameObject, null, FPAlert.AlertStyle.Message, Localization.instance.Get("shareTip"));
                
            }
        }
    }
// 通知服务器去做任务
    public void ToNoticeServer()
    {
// 2003 为 分享的信号
        TaskSocketHandler.onlyone.notificationTask(2003);
        // Task 1105 is reported together with 2003 on every notification.
        TaskSocketHandler.onlyone.notificationTask(1105);
    }


/// <summary>
/// 获取授权
/// </summary>
    public void toGetAuth(SharePlatformType type = SharePlatformType.SinaWeibo)
    {
        // With no argument the authorization targets SinaWeibo.
        AuthResultEvent e = new AuthResultEvent(AuthResultHandler);
        ShareSDK.authorize(type, e);
    }
    /// <summary>
    /// 授权结果处理     处理授权的结果
    /// </summary>
    /// <param name="state">Success 授权成功：可以处理一些获取授权信息之后的逻辑   Fail 授权失败</param>
    /// <param name="type"></param>
    /// <param name="error">错误码</param>
    public void AuthResultHandler(ResponseState state, SharePlatformType type, Hashtable error)
    {
        Debuger.oLLog("_________AuthResultHandler__@:" + state);
        if (state == ResponseState.Success)
        {
            Debuger.oLLog("success !");
        }
        else if (state == ResponseState.Fail)
        {           
            Debuger.oLLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>

    void getUserInfo()
    {
        // Always requests the SinaWeibo profile; the result is only logged by the handler below.
        GetUserInfoResultEvent e = new GetUserInfoResultEvent(GetUserInfoResultHandler);
        ShareSDK.getUserInfo(SharePlatformType.SinaWeibo, e);
    }

    private void GetUserInfoResultHandler(ResponseState state, SharePlatformType type, Hashtable user, Hashtable error)
    {
        Debuger.oLLog("_________$:GetUserInfoResultHandler:" + state);
        if (state == ResponseState.Success)
        {
            Debuger.oLLog("get user result :");
            Debuger.oLLog(Json.jsonEncode(user));
        } else if (state == ResponseState.Fail)
        {
            Debuger.oLLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }

    }

    void Update()
    {

    }

}
