/*
 * Keeps a horizontal stack of NGUI panels: MoveOut pushes a panel one virtual screen width further
 * right under the shared Anchor and tweens the Anchor left to reveal it, goBack tweens it back,
 * and tweenPosEnd pops the panel. Panels come from Resources through preloadPanel and are
 * registered by name in a static table, so a repeated request reuses the existing object. A SubNew
 * move first backs out the top panel and resumes from that panel's tweenPosEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPanelHelper : MonoBehaviour
{
    public enum MoveType
    {
        SubAdd = 0,//直接堆栈加一层处理
        SubNew = 1   //先并栈，再加一层处理
    }

    //current need show panel
    public static BetterList<GameObject> currentFPanel = new BetterList<GameObject>();
    /// <summary>
    /// Panel deferred by a SubNew MoveOut; the outgoing panel's tweenPosEnd calls its MoveOut
    /// again, which then clears this field.
    /// </summary>
    public static GameObject waitForMove = null;
    /// <summary>
    /// Set by goBackCurrent; restartCurrent reopens lastPanel, the path of the last createNewPanel
    /// call, only while this is true.
    /// </summary>
    static bool isRestart = false;
    static int _scrh = 0;
    static float _scrw = 0;
    static string lastPanel = null;
    //Resources
    static Hashtable resources = new Hashtable();
    /// <summary>
    /// Loaded prefabs keyed by full path, with failed loads stored as null; loadSources keeps one
    /// reusable instance per path.
    /// </summary>
    static Hashtable preloadSources = new Hashtable();
    static Dictionary<string, GameObject> loadSources = new Dictionary<string, GameObject>();


    public bool isNotMove = false;
    public bool isCreateByLoad = false;
    /// <summary>
    /// False only for instances built by createNewPanel's own call to preloadPanel, which leads
    /// tweenPosEnd to destroy them rather than park them.
    /// </summary>
    private bool isPreloaded = true;
	private string panelName;
	public MoveType currentType;
    private static UIRoot _mroot;
    private static Transform _anchor;
    void Awake()
    {
        // Also runs inside preloadPanel's Instantiate, or its AddComponent when the prefab lacks
        // this component, so a new active panel is registered by name before preloadPanel returns.
        RecordPanelHelper(this, name);
    }

    void Start()
    {

    }

    #region MoveAnimation
    public void MoveOut()
    {
        if (isNotMove)
            return;

        // With a panel already open, SubNew sends the top panel back and records this one; the
        // second MoveOut, called from tweenPosEnd, passes this check because waitForMove is then
        // this object.
        if (currentFPanel.size > 0 && currentType == MoveType.SubNew && waitForMove != gameObject)
        {
            //等上个panel退出后再进行操作
            currentFPanel[currentFPanel.size - 1].GetComponent<FPanelHelper>().goBack();
            waitForMove = gameObject;

            return;
        }

        currentFPanel.Add(gameObject);
        // With scrW 1280 the second pushed panel lands at x 2560, z -40, and the Anchor slides
        // from -1280 to -2560, leaving the panel centred; each deeper panel sits 20 units nearer
        // the camera.
        transform.localPosition = new Vector3(scrW() * currentFPanel.size, 0, -20 * currentFPanel.size);
        if (waitForMove == gameObject)
            waitForMove = null;
        TweenPosition tr = TweenPosition.Begin(mAnchor.gameObject, 0.3f, Vector3.zero);
        if (tr != null)
        {
            tr.method = UITweener.Method.EaseInOut;
            tr.style = UITweener.Style.Once;
            tr.from = new Vector3(-scrW() * (currentFPanel.size - 1), mAnchor.localPosition.y, mAnchor.localPosition.z);
            tr.to = new Vector3(-scrW() * (currentFPanel.size), mAnchor.localPosition.y, mAnchor.localPosition.z);
            tr.onFinished = onMoveFinish;

            SoundsManager.SCREEN_IN();

            UICamera ui = NGUITools.FindInParents<UICamera>(mAnchor.gameObject);
            if (ui == null)
                return;

            // Input stays off until onMoveFinish turns it back on when the tween ends.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                ui.useTouch = false;
            else
                ui.useMouse = false;
        }

    }

    static void onMoveFinish(UITweener tween)
    {
        UICamera uiA = NGUITools.FindInParents<UICamera>(mAnchor.gameObject);
        if (uiA == null)
            return;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            uiA.useTouch = true;
        else
            uiA.useMouse = true;
    }

    /// <summary>
    /// Errors from creating the panel, such as a path that fails to load, are logged and swallowed.
    /// </summary>
    public static void restartCurrent()
    {
        if (isRestart && lastPanel != null)
        {
            Debuger.oLLog ("_______________lastPanel:" + lastPanel);
            try{
                createNewPanel(lastPanel, MoveType.SubAdd);
            }catch{
                Debuger.oLLog (" not found Target！！！");
            }
        }
    }
    //返回并且返回数量
    public static int goBackCurrent(bool needRestart = false)
    {
        // Returns the stack size before going back; the pop itself happens later in tweenPosEnd.
        int num = currentFPanel.size;
        if (num > 0)
        {
            isRestart = needRestart;
            currentFPanel[currentFPanel.size - 1].GetComponent<FPanelHelper>().goBack();
        }
        else
        {
            isRestart = false;
        }
        return num;
    }

    public void goBack()
    {
        if (isNotMove)
            return;

        // Slides the Anchor one screen width right, from -scrW*size to -scrW*(size-1).
        TweenPosition tr = TweenPosition.Begin(mAnchor.gameObject, 0.3f, new Vector3(-scrW() * (currentFPanel.size - 1), mAnchor.localPosition.y, mAnchor.localPosition.z));
        if (tr != null)
        {
            tr.enabled = true;
            tr.method = UITweener.Method.EaseInOut;
            tr.style = UITweener.Style.Once;
            tr.delay = 0;
            tr.duration = 0.3f;
            tr.from = new Vector3(-scrW() * (currentFPanel.size), mAnchor.localPosition.y, mAnchor.localPosition.z);
            tr.eventReceiver = gameObject;
            tr.callWhenFinished = "tweenPosEnd";

            SoundsManager.SCREEN_OUT();
        }
    }

    /// <summary>
    /// Called by name as the tween's finish message. Pops this panel, starts any deferred panel,
    /// then destroys loaded instances or parks reused ones at x -3000 for preloadPanel to hand out
    /// again.
    /// </summary>
    void tweenPosEnd()
    {
        if (gameObject != null)
        {
            currentFPanel.Remove(gameObject);
            if (waitForMove != null)
            {
                waitForMove.GetComponent<FPanelHelper>().MoveOut();
            }
            if (isCreateByLoad)
            {
                Destroy(gameObject);
            }
            else
            {
                transform.localPosition = new Vector3(-3000, 0, 0);
            }
        }
    }

    void OnDestroy()
    {
        currentFPanel.Remove(gameObject);
        if (panelName != null)
        {
            resources.Remove(panelName);
        }
    }
    #endregion
    public static UIRoot mRoot
    {
        get
        {
            if (_mroot == null)
            {
                if (UIRoot.list.Count > 0)
                {
                    _mroot = UIRoot.list[0];
                }
                else
                {
                    _mroot = UnityEngine.Object.FindObjectOfType(typeof(UIRoot)) as UIRoot;
                }
            }
            return _mroot;
        }
        set
        {
            _mroot = value;
        }
    }

    public static Transform mAnchor {
        get {
            if (_anchor == null) {
                GameObject anchorObj = GameObject.Find ("Anchor");
                if (anchorObj != null) {
                    _anchor = anchorObj.transform;
                } else {
                    Debuger.oLLog ("_____Anchor is null______");
                }
            }

            return _anchor;
        }

        set {
            _anchor = value;
        }
    }

    /// <summary>
    /// Width in UIRoot units: activeHeight 640 on a 2048x1536 screen gives 640/1536*2048, about
    /// 853. Both sizes are cached after the first nonzero value; with no UIRoot, scrH and this
    /// return 0 and retry on the next call.
    /// </summary>
    public static float scrW()
    {
        if (_scrw == 0)
        {
            float height = scrH();
            _scrw = (height / Screen.height) * Screen.width;
        }
        return _scrw;
    }
    public static int scrH()
    {
        if (_scrh == 0 && mRoot != null)
        {
            _scrh = mRoot.activeHeight;
        }
        return _scrh;
    }
    //创建一个新panel
    public static FPanelHelper createNewPanel(string resourcePath, MoveType tp = MoveType.SubAdd)
    {
        lastPanel = resourcePath;

        // An already registered panel is reused and keeps its earlier isPreloaded value, so only a
        // fresh instance gets false.
        FPanelHelper getpanel = preloadPanel(resourcePath, false);
        getpanel.currentType = tp;
        getpanel.MoveOut();
        if (!getpanel.isPreloaded)
            getpanel.isCreateByLoad = true;
        return getpanel;
    }

    public static GameObject preloadResource(string resourcePath){
        if(!preloadSources.ContainsKey(resourcePath))
        {
            preloadSources[resourcePath] = Resources.Load(resourcePath);
        }
        return preloadSources[resourcePath] as GameObject;
    }

    public static FPanelHelper preloadPanel(string resourcePath, bool isPreloaded = true)
    {
        string[] reArray = resourcePath.Split('/');
        // The key is the last path segment, so "Hall/FP_RateUs" gives "FP_RateUs"; a hit needs the
        // name registered from the instance in RecordPanelHelper to match it.
        string keyname = reArray[reArray.Length - 1];
        if (resources.ContainsKey(keyname))
        {
            if (resources[keyname] != null)
            {
                return (resources[keyname] as FPanelHelper);
            }
            else
            {
                resources.Remove(keyname);
            }
        }

        GameObject lastObj = GameObject.Instantiate(preloadResource(resourcePath)) as GameObject;
        lastObj.transform.parent = GameObject.Find("Anchor").transform;

        lastObj.transform.localPosition = new Vector3(-3000, 0, 0);
        lastObj.transform.localScale = Vector3.one;

        FPanelHelper script = lastObj.GetComponent<FPanelHelper>();
        if (script == null)
        {
            script = lastObj.AddComponent<FPanelHelper>();
        }

        script.isPreloaded = isPreloaded;
        lastObj.name = keyname;
        return script;
    }

    //路径记录
    public static void RecordPanelHelper(FPanelHelper phelper, string panelname)
    {
        // Strips "(Clone)" only when at least one character precedes it, e.g. "Shop(Clone)"
        // becomes "Shop"; a repeated name replaces the earlier panel.
        int startPos = panelname.IndexOf("(Clone)");
        if (startPos > 0)
        {
            panelname = panelname.Substring(0, startPos);
        }

        phelper.panelName = panelname;
        phelper.gameObject.name = panelname;

        if (resources.Contains(panelname))
        {
            resources[panelname] = phelper;
        }
        else
        {
            resources.Add(panelname, phelper);
        }
    }

    /// <summary>
    /// Uses the argument as the key unchanged, not the last path segment as preloadPanel does.
    /// </summary>
    public static bool isVaildPanel(string resourcePath)
    {
        return resources.ContainsKey(resourcePath);
    }


    public static void toDestroyPanel(string resourcePath)
    {
        if (resources.Contains(resourcePath))
        {
            GameObject.Destroy((resources[resourcePath] as FPanelHelper).gameObject);
        }
    }

    public static GameObject loadSource(string resourcePath, Transform parent)
    {
        if (parent == null)
            return null;

        GameObject prefab = null;
        // The cached instance is re-parented on each call; once it has been destroyed, Unity's
        // null check on the stored GameObject reports null and a new copy is made.
        if (loadSources.ContainsKey(resourcePath))
        {
            prefab = loadSources[resourcePath];
        }
        if (prefab == null)
        {
            prefab = GameObject.Instantiate(preloadResource(resourcePath)) as GameObject;
            loadSources[resourcePath] = prefab;
        }

        prefab.transform.parent = (parent);
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;
        return prefab;
    }

    public static GameObject loadSource2(string resourcePath, Transform parent) {     
        return toInitPrefab(preloadResource(resourcePath),parent);
    }

    public static GameObject toInitPrefab(GameObject target,Transform parent){
        GameObject prefab = GameObject.Instantiate(target) as GameObject;
        if (parent != null){
            prefab.transform.parent = parent;
        }
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;
        return prefab;
    }

    public static FPanelHelper Get(GameObject go)
    {
        if (go.GetComponent<FPanelHelper>() == null)
        {
            go.AddComponent<FPanelHelper>();
        }

        return go.GetComponent<FPanelHelper>();
    }
}
