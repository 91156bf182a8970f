/*
 * Runs the online-time chip bonus button. Start reads the hall's shared "fourhour" table and works
 * out the absolute time when the next bonus unlocks. It then counts down once per second against
 * the hall's shared systime. While the countdown runs, a click only shows the next bonus amount.
 * After it ends, the button's rotation tween plays and a click sends an HTTP claim request. The
 * response comes back through the BGIRequestResult callbacks. It replaces the shared fourhour
 * table, restarts the countdown and shows either the amount granted or the next-bonus message.
 */
using UnityEngine;
using System.Collections;

public class GetChipOnlineManager : MonoBehaviour,BGIRequestResult
{
    /// <summary>
    /// 领取在线奖励的tag
    /// </summary>
    private const int GET_CHIP_TAG = 1;

    private long curBonuschips = 0;
    /// <summary>
    /// Absolute unlock time in the same units as HallInfo.systime: fourhour "time" plus idx
    /// "timelen". For example, time 1000 and timelen 600 give 1600.
    /// </summary>
    private long timeLen = 0;
    /// <summary>
    /// True while a countdown is running. OnClick uses it to choose between showing a message and
    /// sending the claim request.
    /// </summary>
    private bool countDown = false;
    private string nextBonus;
    //倒计时Label
    public UILabel timeLabel;
    private TweenRotation tweenRotaion;

	//失败次数
	private int showChipsFailCount = 1;

	void Start () {
        if (HallButtons.IsTeach)
        {
            // In teaching mode the parent object is hidden, but the rest of Start still runs.
            this.gameObject.transform.parent.gameObject.SetActive(false);
        }
        tweenRotaion = this.gameObject.GetComponent<TweenRotation>();
        // The rotation tween stays off until ShowTimer sees the countdown reach zero.
        tweenRotaion.enabled = false;  
        // Without fourhour data no countdown starts, so countDown stays false and the first click
        // sends a claim request.
        if (GardeVio.HallInfo.instance.fourhour == null) return;
        //领取奖励是时间
        long serverTime = long.Parse(GardeVio.HallInfo.instance.fourhour["time"].ToString());
        Hashtable idx = GardeVio.HallInfo.instance.fourhour["idx"] as Hashtable;
        if (idx == null) return;
        nextBonus = idx["bonus"].ToString();
        timeLen = serverTime + long.Parse(idx["timelen"].ToString());
        StartCount();
	}
    void OnDestroy() {
        this.StopAllCoroutines();
    }
    void OnClick()
    {
        if (countDown) {
            GameMessageShowBoard.showBoard(string.Format(Localization.instance.Get("next_get_chips"), nextBonus), -100);; 
        }else{
            // Sends the claim as a text request tagged GET_CHIP_TAG. The answer arrives in
            // requestSuccessed or requestFail.
            BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, GetChipUrl(),GET_CHIP_TAG, 20.0f, false, false);      
        }
    }
    /// <summary>
    /// 领取奖励成功返回结果
    /// </summary>
    /// <param name="responeStr"></param>
    /// <param name="requestTag"></param>
    public void requestSuccessed(string responeStr, int requestTag)
    {
        if (requestTag == GET_CHIP_TAG)
        {
            RewardChips(responeStr);
        }
    }
    public void requestSuccessedTexture(Texture texture, int requestTag) { 
    
    }
    /// <summary>
    /// A failed claim is ignored: no message is shown and the countdown state is left as it was.
    /// </summary>
    public void requestFail(int requestTag) { 
    
    }
    private void RewardChips(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            Hashtable ht = JsonExt.hashtableFromJson(json);
            // The response must contain "state", otherwise the parse throws before anything else
            // is applied.
            int state = int.Parse(ht["state"].ToString());
            
            // The fourhour table is refreshed before the state check, so the failure message below
            // already shows the new nextBonus.
            if (ht.ContainsKey("fourhour"))
            {
                GardeVio.HallInfo.instance.fourhour = ht["fourhour"] as Hashtable;
                Hashtable idx = GardeVio.HallInfo.instance.fourhour["idx"] as Hashtable;
                nextBonus = idx["bonus"].ToString();
                timeLen =long.Parse(idx["timelen"].ToString()) + long.Parse(GardeVio.HallInfo.instance.fourhour["time"].ToString());
                if (ht.ContainsKey("systime")) {
                    // Updating systime here keeps the next ShowTimer tick aligned with the
                    // server's clock.
                    GardeVio.HallInfo.instance.systime = int.Parse(ht["systime"].ToString());
                }
                StartCount();
            }
            
            // State 0 means the claim succeeded, and the granted amount is read from "bonuschips".
            // Any other state shows when the next bonus comes.
            if (state == 0)
            {
                curBonuschips = long.Parse(ht["bonuschips"].ToString());
                GameMessageShowBoard.showBoard(string.Format(Localization.instance.Get("get_chips_ok"), curBonuschips.ToString()),-100);
            }
            else
            {
                GameMessageShowBoard.showBoard(string.Format(Localization.instance.Get("next_get_chips"), nextBonus), -100);
            }
        }
    }
    private void StartCount()
    {
        tweenRotaion.enabled = false;
        // ShowTimer runs at once and then every second until it cancels itself.
        InvokeRepeating("ShowTimer", 0f, 1F);
        countDown = true;
    }
    private void ShowTimer()
    {
        // Remaining seconds are the deadline minus the hall's current systime. For example, 1600 -
        // 1450 leaves 150, which shows as 00:02:30.
        long remain = timeLen - GardeVio.HallInfo.instance.systime;
        if (remain <= 0)
        {
            countDown = false;
            timeLabel.text = string.Empty;
            tweenRotaion.enabled = true;
            // CancelInvoke with no arguments stops every pending invoke on this behaviour, which
            // ends the ShowTimer repeat.
            CancelInvoke();
        }
        else
        {
            timeLabel.text = FormatTime(remain);
        }
    }
    private string GetChipUrl() {   
        // Builds the claim URL from the configured server, the user's session key and the action
        // fourhour.
        return Configs.HttpServerUrl + "/main/purpose.php?sessionKey=" + UserData.sessionKey + "&ac=fourhour";
    }
    //格式化时间字符串 00:00:00   
    private string FormatTime(long time) {
        
        // Worked example: 3725 seconds gives h=1, m=125/60=2 and s=125%60=5, so "01:02:05". Hours
        // are not capped, so 90000 seconds shows as 25:00:00.
        long h = 0, m = 0, s = 0;
        h = time / 60 / 60;
        m = time % (3600 ) / 60;
        s = time % (3600) % 60 % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
    }
}
