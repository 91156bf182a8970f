/*
 * Runs the world cup activity entry: a tip that pulses in place, stars that keep appearing and
 * fading around the show_worldCup sprite, and a details panel backed by a web view. LoadWebContent
 * prepares the page hidden. ShowOrHideWCDetails toggles the panel, the web view and the
 * DepthManager float state together. ClosWCPanel resets all three, whether it is reached from
 * Escape or from a close message in OnJsCallBack. _isWCShowing tracks the open state and is what
 * IsShowingWorldCupPanel reports.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

public class WorldCupAct : MonoBehaviour
{
    public float STAR_CREATE_INTERVAL = 0.03f;
    public int starInitCount = 2;
    public WebViewObject webView;
    public GameObject detailPanel;

    public UISprite jumpingStar;
    public GameObject tip;
    public GameObject tipbg;
    public GameObject tiplb;

    private bool _isWCShowing;
    /// <summary>
    /// Starts above the interval, so stars appear on the first Update.
    /// </summary>
    private float _lastShine = 1;
    /// <summary>
    /// Counts the background tween's finishes; its parity decides between reversing at once or
    /// after a pause.
    /// </summary>
    private int pulseCount;
    private TweenAlpha tipBgFade;
    private TweenAlpha tipLabelFade;
    private TweenPosition tipMove;
    private string WORLD_CUP_DETAIL_URL =Configs.HttpServerUrl+"/activity/cup";

    void Start ()
    {
        FrameDelayCall.Add(startAni, 15, this, true, true);
    }

    void startAni()
    {
        // Background and label fade to alpha 0.2 over 0.5 seconds while the tip slides 10 units
        // right. Only the background tween reports back, and TweenLoop reverses all three
        // together.
        tipBgFade = TweenAlpha.Begin(tipbg, 0.5f, 0.2f);
        tipLabelFade = TweenAlpha.Begin(tiplb, 0.5f, 0.2f);
        tipBgFade.onFinished = TweenLoop;
        tipBgFade.method = UITweener.Method.EaseInOut;
        tipLabelFade.method = UITweener.Method.EaseInOut;

        Vector3 targetPos = tip.transform.localPosition;
        targetPos.x += 10;
        tipMove = TweenPosition.Begin(tip, 0.5f, targetPos);
        tipMove.method = UITweener.Method.EaseInOut;
    }

    void TweenLoop(UITweener tw)
    {
        pulseCount++;
        // Odd finishes reverse at once, bringing the tip back; even finishes wait 2 before the
        // next pulse. The tip therefore moves out, comes back, pauses and repeats.
        if (pulseCount % 2 == 1)
        {
            tipBgFade.Toggle();
            tipMove.Toggle();
            tipLabelFade.Toggle();

        }
        else
        {
            FrameDelayCall.AddTime(() =>
            {
                tipBgFade.Toggle();
                tipMove.Toggle();
                tipLabelFade.Toggle();

            }, 2, this, true, true);

        }
    }
    
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ClosWCPanel();
        }
        // Whenever the accumulated time reaches STAR_CREATE_INTERVAL, starInitCount stars spawn
        // and the timer restarts. With 0.03 and 2, that is two stars every 0.03 seconds or every
        // frame, whichever is longer.
        if (_lastShine >= STAR_CREATE_INTERVAL)
        {
            _lastShine = 0;
            for (int i = 0; i < starInitCount; i++)
            {
                GenStar();
            }
        }else
        {
            _lastShine += Time.deltaTime;
        }
    }

    #region 星放大光特效
    class Star
    {
        private const float SHINE_LAST = 0.5f;
        private WorldCupAct parent;

        public Star(WorldCupAct parent)
        {
            this.parent = parent;
        }

        public void Shine()
        {
            UISprite sp_showWorldCup = BGTools.FindChild(parent.gameObject,"show_worldCup").GetComponent<UISprite>();
            Vector3 center = sp_showWorldCup.transform.localPosition;
            // Stars land between shineRadius and range from the sprite's center; with a y scale of
            // 200, centerRadius is 100 and the distance falls between 125 and 187.5.
            float centerRadius = sp_showWorldCup.transform.localScale.y / 2;
            float shineRadius = centerRadius * 1.25f;
            float range = shineRadius * 1.5f;

            float random = Random.Range(0, Mathf.PI * 2);
            float r = Random.Range(shineRadius, range);
            float dx = r * Mathf.Sin(random);
            float dy = r * Mathf.Cos(random);
            // The template is made transparent, so each copy begins invisible before fading in.
            parent.jumpingStar.alpha = 0;

            GameObject star = Instantiate(parent.jumpingStar.gameObject) as GameObject;
            star.transform.parent = parent.gameObject.transform;
            star.transform.localPosition = new Vector3(center.x + dx, center.y + dy, 0);
            star.transform.localScale = new Vector3(0, 0, 0);
            star.SetActive(true);

            UITweener alphaTween = TweenAlpha.Begin(star, SHINE_LAST, 1);
            alphaTween.method = UITweener.Method.EaseInOut;
            // After the 0.5 second fade-in, the star fades out over 0.5 seconds and is then
            // destroyed.
            alphaTween.onFinished = delegate(UITweener tween)
            {
                star.GetComponent<UISprite>().alpha = 1;
                alphaTween = TweenAlpha.Begin(tween.gameObject, SHINE_LAST, 0);
                alphaTween.method = UITweener.Method.EaseInOut;
                alphaTween.onFinished = delegate(UITweener uit)
                {
                    Destroy(uit.gameObject);
                };
            };
            UITweener scaleTween = TweenScale.Begin(star, SHINE_LAST, parent.jumpingStar.transform.localScale);
            scaleTween.method = UITweener.Method.EaseInOut;
            // The shrink takes 0.45 seconds, so the star reaches zero size before its fade-out
            // ends.
            scaleTween.onFinished = delegate(UITweener tw)
            {
                star.transform.localScale = parent.jumpingStar.transform.localScale;
                scaleTween = TweenScale.Begin(star, SHINE_LAST - 0.05f, Vector3.zero);
                scaleTween.method = UITweener.Method.EaseInOut;
            };

        }
    }
    #endregion
    void GenStar()
    {
        new Star(this).Shine();
    }


    /// <summary>
    /// Load the active detail web presentation by webview.
    /// </summary>
    public void LoadWebContent()
    {
        if (webView == null)
        {
            return;
        }
        string url = WORLD_CUP_DETAIL_URL+"/?rand="+NumberUtil.randomInt(0,100000)+"&sk="+UserData.sessionKey;
        Debuger.oLLog("Load WorldCup:"+ WORLD_CUP_DETAIL_URL);
        // OnJsCallBack is registered before the page loads, and the view stays hidden until
        // ShowOrHideWCDetails opens it.
        webView.Init(OnJsCallBack);
        webView.LoadURL(url);
        webView.SetVisibility(false);
        // Left and right margins are a sixteenth of the screen width plus 5, and the bottom margin
        // is a sixteenth of the height minus 10; 1280 by 720 gives 85 and 35.
        int width = Screen.width / 16 + 5;
        int height = Screen.height / 16 - 10;
        webView.SetMargins(width, 0, width, height);
    }

    /// <summary>
    /// Open or close the world cup details panel.
    /// </summary>
    public void ShowOrHideWCDetails()
    {
        if (!_isWCShowing)
        {
            _isWCShowing = true;
            // Each SET_FLOAT is matched by a DEL_FLOAT on closing, either here or in ClosWCPanel.
            DepthManager.SET_FLOAT(gameObject,false);
        }else
        {
            _isWCShowing = false;
            DepthManager.DEL_FLOAT(gameObject);
        }
        detailPanel.SetActive(_isWCShowing);
        webView.SetVisibility(_isWCShowing);
    }

    private void InjectCbJs()
    {
        string jCode = "function callProxy(n){var msg=n+'';window.Unity.call(msg);}";
        webView.EvaluateJS(jCode);
    }

    public void OnJsCallBack(string msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        // The message is URL-decoded and then read as JSON. reload and close are each acted on
        // when their value parses as true, with reload handled first.
        msg = StringTools.urlDecode(msg);
        Debuger.log("OnJsCallBack:"+msg);
        Hashtable hash = JsonExt.hashtableFromJson(msg);
        if (hash.Contains("reload") && bool.Parse(hash["reload"].ToString()))
        {
            Global.reloadUserInfo();
        }
        if (hash.Contains("close") && bool.Parse(hash["close"].ToString()))
        {
            ClosWCPanel();
        }
    }

    private void ClosWCPanel()
    {
        _isWCShowing = false;
        webView.SetVisibility(false);
        detailPanel.SetActive(false);
        DepthManager.DEL_FLOAT(gameObject);
    } 

    /// <summary>
    /// Whether the world cup details is showing.
    /// </summary>
    /// <returns></returns>
    public bool IsShowingWorldCupPanel()
    {
        return _isWCShowing;
    }
}
