using UnityEngine;
using System.Collections;

// Server refusals that carry "error" and "action" (a locked account) and the feedback page.
public static class LockAccountManager
{
    /// <summary>
    /// Shows the server's error text; its sure button opens feedback. With isLogin the login
    /// still loading is cancelled.
    /// </summary>
    public static void toShowLockTip(string responeStr, bool isLogin)
    {
        Hashtable hash = JsonExt.hashtableFromJson(responeStr);
        if (isLogin && LoginSceneManager.onlyone != null)
        {
            LoginSceneManager.onlyone.cancelLogin();
        }
        FPAlert alert = FPAlert.show(null, null, FPAlert.AlertStyle.Message, hash["error"].ToString(), false, true, "setFeedBack", string.Empty);
        alert.sureCallBack = delegate()
        {
            feedbackClick(GardeVio.HallInfo.instance.player.uid.ToString(), GardeVio.HallInfo.instance.player.nickname);
        };
    }

    public static void feedbackClick(string uid, string nickname)
    {
        if (FeedbackHelp.feedBack_help == null)
        {
            new GameObject("FeedbackHelp").AddComponent<FeedbackHelp>();
        }
        AppCenter.show(Configs.HttpServerUrl + "/mobile/html5/feedback.php?uid=" + uid + "&nickname=" + WWW.EscapeURL(nickname) + "&sk=" + UserData.sessionKey, 1);
    }
}
