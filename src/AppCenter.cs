/*
 * Hosts one web view at a time and relays messages between the page's JavaScript and the game.
 * show opens it, forces portrait except on iPad, loads the URL, shows a blocking loading text and
 * arms a timeout that calls breakWeb after 600 FrameDelayCall units. setCallBackFunc injects
 * callProxy, which sends page requests as "name_index|json" through window.Unity.call into
 * JsCallBack. JsCallBack dispatches on "act" and answers through callWebApi with the same index.
 * breakWeb tears the view down and restores orientation, while CheckNewApp and CheckResult poll
 * the server for a badge count or a centered ad view that reuses the same static webViewObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 应用中心
/// </summary>
public class AppCenter : MonoBehaviour
{
    /// <summary>
    /// Shared by show, CheckResult and breakWeb. Unity reports a destroyed component as equal to
    /// null, so after breakWeb the null checks treat the view as gone.
    /// </summary>
    public static WebViewObject webViewObject;
    private static string Url = null;
    /// <summary>
    /// Set by show; when it is 1, breakWeb also returns to the hall. A showAD view does not reset
    /// it.
    /// </summary>
    private static int type;
    private static ScreenOrientation lastOrientation;
    /// <summary>
    /// Handle of the auto-close timeout, so breakWeb, pageLoad and checkIOSApps can cancel it.
    /// </summary>
    private static FrameDelayCall.CallObj delaymon;

    private static Dictionary<string, int> gq;


    private static Dictionary<string, int> gr;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 弹出应用中心
    /// </summary>
    public static void show(string nURL, int ntype = 0)
    {
        // Stored before the early return, so a call made while a view is open replaces Url without
        // loading it.
        Url = nURL;

        if (webViewObject != null)
        {
            return;
        }
        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();

        //InteractiveCollider
        BoxCollider bc = webViewObject.gameObject.AddComponent<BoxCollider>();
        bc.size = new Vector3(4f, 2f, 1f);
        bc.center = new Vector3(0f, 0f, -1f);


        // Strings the page sends through window.Unity.call arrive here and go to JsCallBack.
        webViewObject.Init((msg) =>
        {
            JsCallBack(msg);
        });

        // Saved before forcing portrait so breakWeb can put it back.
        lastOrientation = Screen.orientation;

        if (!Base.IOS_IPAD)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }

        // Zero margins make the view full screen; on iPhone the web view keeps its own default
        // margins.
        if (!Base.IOS_IPHONE)
        {
            webViewObject.SetMargins(0, 0, 0, 0);
        }

		webViewObject.LoadURL(Url);

        webViewObject.SetVisibility(true);

        SVHUDManager.showBlockText(Localization.Localize("appcenterLoading"));
        delaymon = FrameDelayCall.Add(breakWeb, 600, webViewObject, true);

        type = ntype;
        // For type 1 the native side fakes the page's "start" request after a delay, so init data
        // is pushed without waiting for the page.
        if (ntype == 1)
        {
            FrameDelayCall.Add(toStartLoad, 100, null, false);
        }

        setCallBackFunc();

    }


    static void toStartLoad()
    {
        // Uses the same format as callProxy: the id "setData_0" yields reply index 0.
        string hand = "[setData_0|{\"act\":\"start\",\"type\":\"set\",\"params\":{}}]";
        JsCallBack(hand);
    }


    /// <summary>
    /// 设置与链接地址的通信接口
    /// </summary>
    static void setCallBackFunc()
    {
        // callProxy(n) appends the proxy's current argument to n. For example,
        // callProxy("setData_3") with args '{"act":"pageLoad"}' sends
        // setData_3|{"act":"pageLoad"}.
        string jsStr = "function callProxy(n){" +
                        "var proxy=App.Utils.getNativeProxy();" +
                        "var i=proxy.curIdx;" +
                        "var msg=n+'|'+proxy.args[i];" +
                        "window.Unity.call(msg);" +
                        "}";
        webViewObject.EvaluateJS(jsStr);
    }


    public static void breakWeb()
    {
        // The timeout is cancelled first so it cannot fire again after a manual close.
        FrameDelayCall.remove(delaymon);
        if (webViewObject != null)
        {
            Object.DestroyImmediate(webViewObject.gameObject);
        }

        // On iPhone, landscape autorotation is re-enabled and portrait is disallowed before the
        // saved orientation is restored.
        if (Base.IOS_IPHONE)
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }

        Screen.orientation = lastOrientation;


        SVHUDManager.dismiss();
        if (type == 1)
        {
            FeedbackHelp.feedBack_help.toBackHall();
        }
    }


    static void setauto()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
    }


    /// <summary>
    /// 回调方法，页面直接调用的接口
    /// </summary>
    /// <param name="msg"></param>
    static void JsCallBack(string msg)
    {
        // Decoding runs before splitting, so a decoded '|' in the payload adds parts. Only strs[0]
        // and strs[1] are read.
        msg = StringTools.urlDecode(msg);

        Debuger.oLLog(string.Format("CallFromJS[{0}]", msg));
        if (msg == null || msg.Length == 0)
        {
            return;
        }
        string[] strs = msg.Split('|');
        // The index comes from the text after the first underscore ("setData_3" gives 3). A
        // message with no '|' or '_' throws here.
        string[] idStrs = strs[0].Split('_');
        int index = int.Parse(idStrs[1]);
        // JavaScript concatenation turns an undefined argument into "undefined"; such requests get
        // no reply.
        if (strs[1] != "undefined")
        {
            Hashtable fromTable = JsonExt.hashtableFromJson(strs[1]);

            string act = fromTable["act"].ToString();
            // This local shadows the static field, and a missing "type" key throws on ToString.
            string type = fromTable["type"].ToString();
            switch (act)
            {
                case "getSig":
                    // Replies with the MD5 of the params text plus a fixed suffix.
                    string sign = StringTools.md5(fromTable["params"].ToString() + "abc");

                    Hashtable data = DataUtil.Hash("ret", 1, "data", sign);
                    callWebApi(index, Json.jsonEncode(data));
                    break;
                case "reloadUserInfo":
                    Global.reloadUserInfo();
                    data = DataUtil.Hash("ret", 1, "data", string.Empty);
                    callWebApi(index, Json.jsonEncode(data));
                    break;
                case "quickJoin":
                    data = DataUtil.Hash("ret", 1, "data", string.Empty);
                    callWebApi(index, Json.jsonEncode(data));
                    break;
                // Both branches open params as a URL and report success.
                case "installApp":
                    string info = fromTable["params"].ToString();
                    if (info.Contains(":"))
                    {
                        Application.OpenURL(info);
                        data = DataUtil.Hash("ret", 1, "data", string.Empty);
                        callWebApi(index, Json.jsonEncode(data));
                    }
                    else
                    {
                        Application.OpenURL(info);
                        data = DataUtil.Hash("ret", 1, "data", string.Empty);
                        callWebApi(index, Json.jsonEncode(data));
                    }
                    break;
                case "runApp":
                    info = fromTable["params"].ToString();
                    // Params with ':' are opened as a URL. Anything else goes to native call 18,
                    // whose callback handlerRunApp is empty, so the page gets no reply.
                    if (info.Contains(":"))
                    {
                        Application.OpenURL(info);
                        data = DataUtil.Hash("ret", 1, "data", string.Empty);
                        callWebApi(index, Json.jsonEncode(data));
                    }
                    else
                    {
                        ExternalInterface.callExtern(18, (bl) => handlerRunApp(bl), info);
                    }
                    break;
                case "close":
                    breakWeb();
                    break;
                case "clearCache":
                    data = DataUtil.Hash("ret", 1, "data", string.Empty);
                    callWebApi(index, Json.jsonEncode(data));
                    break;
                case "start":
                    // String values are JSON-encoded so quotes are escaped inside the script; uid
                    // is inserted raw as a number. The script sets localStorage.uid, then passes
                    // app, device and session data to the page's _dataInit.
                    string initScript = "localStorage.uid=" + GardeVio.HallInfo.instance.player.uid.ToString() + ";App.Utils.getNativeProxy()._dataInit({" +
                                "appid:" + Json.jsonEncode(Configs.bundleid) +
                                ",uid:" + GardeVio.HallInfo.instance.player.uid +
                                ",ver:" + Json.jsonEncode(Configs.version) +
                                ",device:{name:" + Json.jsonEncode(BGTools.GetDeviceName()) +
                                ",platform:" + Json.jsonEncode(BGTools.GetDeviceModel()) +
                                ",version:" + Json.jsonEncode(SystemInfo.operatingSystem) +
                                ",sk:" + Json.jsonEncode(UserData.sessionKey) +
								",uuid:" + Json.jsonEncode(BGTools.GetDeviceID()) + "}});";
                    webViewObject.EvaluateJS(initScript);
                    data = DataUtil.Hash("ret", 1, "data", string.Empty);
                    callWebApi(index, Json.jsonEncode(data));
                    // The loading text is removed here, but the timeout stays armed until pageLoad
                    // or checkIOSApps cancels it.
                    SVHUDManager.dismiss();

                    break;
                case "checkIOSApps":
                    FrameDelayCall.remove(delaymon);
                    ExternalInterface.callExtern(17, (mdata) =>
                    {
                        // Native call 17 answers asynchronously; its JSON text is decoded so it
                        // nests as an object in the reply.
                        data = DataUtil.Hash("ret", 1, "data", Json.jsonDecode(mdata));
                        callWebApi(index, Json.jsonEncode(data));
                    }, Json.jsonEncode(fromTable["params"]));

                    break;
                case "pageLoad":
                    // pageLoad cancels the timeout and hides the HUD without replying.
                    FrameDelayCall.remove(delaymon);
                    SVHUDManager.dismiss();
                    break;
                default:
                    // Unknown acts still get a success reply so the page's pending call resolves.
                    data = DataUtil.Hash("ret", 1, "data", string.Empty);
                    callWebApi(index, Json.jsonEncode(data));
                    break;
            }
        }
    }

    static void handlerRunApp(string data)
    {
    }

    public static void callWebApi(int index, string data)
    {
        // data is inserted raw, so it must be a valid JS literal. Index 3 and {"ret":1,"data":""}
        // give App.Utils.getNativeProxy()._dataCb(3,{"ret":1,"data":""}).
        webViewObject.EvaluateJS(string.Format("App.Utils.getNativeProxy()._dataCb({0},{1})", index.ToString(), data));
    }


    /// <summary>
    /// 检查活动的红点
    /// </summary>
    public static void CheckNewApp()
    {
        // Polling happens only in the hall. Both responses go to CheckResult, which decides by
        // "act".
        if (!Global.isInHall())
        {
            return;
        }

        BGHttpRequest.simpleRequest(CheckResult, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/mobile/promote/index.php?sk=" + UserData.sessionKey);
        
        BGHttpRequest.simpleRequest(CheckResult, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + "/mobile/api.php?sk=" + UserData.sessionKey);
    }


    /// <summary>
    /// 处理信息推送 
    /// 调用常见活动面板
    /// </summary>
    /// <param name="data"></param>
    public static void CheckResult(object data)
    {
        if (data == null)
        {
            return;
        }

        // Results arriving when no hall scene manager exists are dropped.
        if (HallSceneManager.onlyone == null)
        {
            return;
        }

        Hashtable jsondata = JsonExt.hashtableFromJson(data.ToString());
        if (jsondata == null || !jsondata.ContainsKey("act"))
        {
            return;
        }

        string act = jsondata["act"].ToString();
        string type = jsondata["type"].ToString();

        switch (act)
        {
            //显示红点
            case "numset":
                //红点 {"act":"numset","type":"set","params":"1"}
                string numstr = jsondata["params"].ToString();

                if (GameObject.Find("ActiveButton") == null)
                {
                    return;
                }

                // int.Parse throws on non-numeric params. A count of zero or less hides the badge;
                // a positive count shows it with the number.
                if (int.Parse(numstr) <= 0)
                {
                    GameObject.Find("ActiveButton").GetComponent<HallActivityBtnClick>().actnum.SetActive(false);
                }
                else
                {
                    GameObject.Find("ActiveButton").GetComponent<HallActivityBtnClick>().actnum.SetActive(true);
                    GameObject.Find("ActNumLabel").GetComponent<UILabel>().text = numstr;
                }
                break;
            case "showAD":
                // While another web view is open, showAD retries itself every 300 units until that
                // view is gone.
                if (webViewObject != null)
                {
                    FrameDelayCall.Add(() => { CheckResult(data); }, 300, GameObject.Find("HallSceneManager").GetComponent<HallSceneManager>(), true);
                    return;
                }

                Hashtable param = jsondata["params"] as Hashtable;
                Debuger.oLLog(Json.jsonEncode(param));
                string url = param["url"].ToString();

                // The gray overlay is parented under "Panel", pushed to z -500 and scaled to
                // screen size. It takes the name WebViewObject.
                GameObject graybg = Object.Instantiate(Resources.Load("GrayBack")) as GameObject;
                graybg.transform.parent = UnityEngine.GameObject.Find("Panel").transform;

                graybg.transform.localPosition = new Vector3(0, 0, -500);
                graybg.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
                graybg.name = "WebViewObject";

                webViewObject = graybg.AddComponent<WebViewObject>();

                webViewObject.Init((msg) =>
                {
                    JsCallBack(msg);
                });

                // The view is centered. On a 1280x720 screen with w=800 and h=600, left/right
                // margins are 240 and top/bottom margins are 60; GrayHelper gets the same margins.
                int width = int.Parse(param["w"].ToString());
                int height = int.Parse(param["h"].ToString());
                webViewObject.SetMargins(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, Screen.width / 2 - width / 2, Screen.height / 2 - height / 2);

                graybg.GetComponent<GrayHelper>().SetMargins(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, Screen.width / 2 - width / 2, Screen.height / 2 - height / 2);

                graybg.GetComponent<GrayHelper>().clickListener += () =>
                {
                    // A background click closes the view unless "noblock" is present with a value
                    // other than "1".
                    if (param.ContainsKey("noblock") && !param["noblock"].ToString().Equals("1"))
                    {
                        return;
                    }
                    breakWeb();
                };
                // No timeout is armed and no orientation is saved here, so breakWeb restores
                // whatever show last stored.
                webViewObject.LoadURL(url);

                webViewObject.SetVisibility(true);
                setCallBackFunc();
                break;
        }
    }
}
