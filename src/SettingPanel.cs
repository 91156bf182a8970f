/*
 * Builds the settings screen as a vertical list of bars. SettingPanel.Start resets the shared y
 * cursor and calls SettingBackBar.addBar for each entry. addBar instantiates a bar prefab under
 * barContainer, titles it through a localization key and steps y down 85 units. Each returned bar
 * then gets its control (slider, checkbox, button, text or click handler), whose callback writes
 * the setting into UserData or SoundsManager. Bar prefabs and the parent UIPanel are cached in
 * static fields shared by all bars, and each bar's Start later shows only the children its style
 * calls for.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SettingBackBar : MonoBehaviour {
    public UILabel title;
    public GameObject sign;

    public UIButton controlButton;
    public UILabel contentLabel;
    public UILabel buttonLabel;
    public GameObject barBg;

    /// <summary>
    /// Prefabs are loaded from Resources once and kept in statics for every later bar; panel
    /// likewise holds the first UIPanel found above a bar. Unity reports a destroyed object as
    /// null, so panel is looked up again once its screen is gone.
    /// </summary>
    private static GameObject sliderPerfab = null;
    private static GameObject radioPerfab;
    static UIPanel panel;
    /// <summary>
    /// Layout cursor shared by all bars. addBar places a bar at y and then lowers it, so a caller
    /// must reset y to 0 before building a new list.
    /// </summary>
    public static float y = 0f;
    private static GameObject subbar;
    private static GameObject mainbar;
    public enum BarStyle {
        MAIN = 0,
        NORMAL,     //普通的背景条带子
        HAVE_SUB,   //带子，然后右边还有箭头
        TEXT,       //带子，右边放本文
        BUTTON      //带子，控制一个按钮
    };

    /// <summary>
    /// addBar sets this before the bar's Start runs, and Start reads it to pick the visible
    /// children.
    /// </summary>
    public BarStyle style = BarStyle.NORMAL;

    void Awake(){
    }

    /// <summary>
    /// callback names a method on eventReceiver rather than passing a delegate. Renaming a handler
    /// such as onVolumeSlide in SettingPanel therefore breaks the link without a compile error. The
    /// control sits 34 units below the bar's origin and anchors to the shared panel.
    /// </summary>
    public void AddSlider(GameObject eventReceiver, string callback, float v) {
        if (panel == null) {
            panel = NGUITools.FindInParents<UIPanel>(transform.parent.gameObject);
        }
        if (sliderPerfab == null) {
            sliderPerfab = Resources.Load("Setting/VolumeSlider") as GameObject;
        }
        GameObject slider = FPanelHelper.toInitPrefab(sliderPerfab, transform);
        slider.transform.localPosition = new Vector3(0.0f, -34.0f, 0.0f);
        slider.GetComponent<UISlider>().eventReceiver = eventReceiver;
        slider.GetComponent<UISlider>().functionName = callback;
        slider.GetComponent<UISlider>().sliderValue = v;
        slider.GetComponent<UIAnchor>().panelContainer = panel;
    }

    /// <summary>
    /// Works like AddSlider but with a checkbox. v only sets the starting state; later changes
    /// arrive as a bool through the named method.
    /// </summary>
    public void AddRadio(GameObject eventReceiver, string callback, bool v) {
        if (panel == null) {
            panel = NGUITools.FindInParents<UIPanel>(transform.parent.gameObject);
        }
        if (radioPerfab == null) {
            radioPerfab = Resources.Load("Setting/SetCheckbox") as GameObject;
        }
        GameObject radio = FPanelHelper.toInitPrefab(radioPerfab, transform);
        radio.transform.localPosition = new Vector3(0.0f, -34.0f, 0.0f);
        radio.GetComponent<UICheckbox>().eventReceiver = eventReceiver;
        radio.GetComponent<UICheckbox>().functionName = callback;
        radio.GetComponent<UICheckbox>().startsChecked = v;
        radio.GetComponent<UIAnchor>().panelContainer = panel;
    }

    /// <summary>
    /// label is a localization key, applied at once. Assigning onClick replaces any earlier handler
    /// on the button.
    /// </summary>
    public void AddButton(string label, UIEventListener.VoidDelegate callback) {
        buttonLabel.GetComponent<UILocalize>().key = label;
        buttonLabel.GetComponent<UILocalize>().Localize();
        UIEventListener.Get(controlButton.gameObject).onClick = callback;
    }

    public void AddText(string text) {
        contentLabel.text = text;
    }

    /// <summary>
    /// Makes the whole background clickable. SettingPanel uses this for HAVE_SUB bars, and Start
    /// gives those bars a UIButton on barBg for press feedback.
    /// </summary>
    public void AddClick(UIEventListener.VoidDelegate callback) {
        UIEventListener.Get(barBg).onClick = callback;
    }

    /// <summary>
    /// ExecuteInEditMode makes this run in the editor too, so the style toggles change the prefab's
    /// children there as well.
    /// </summary>
    void Start() {
        if (panel == null) {
            panel = NGUITools.FindInParents<UIPanel>(transform.parent.gameObject);
        }

        title.GetComponent<UIAnchor>().panelContainer = panel;

        // A prefab without sign skips all style handling and only anchors the title. Otherwise
        // each child is active only for its own style; for example, a TEXT bar shows contentLabel
        // and hides the arrow and the button.
        if (sign != null) {
            sign.SetActive(style == BarStyle.HAVE_SUB);
            contentLabel.gameObject.SetActive(style == BarStyle.TEXT);
            controlButton.gameObject.SetActive(style == BarStyle.BUTTON);
            buttonLabel.gameObject.SetActive(style == BarStyle.BUTTON);

            sign.GetComponent<UIAnchor>().panelContainer = panel;
            contentLabel.GetComponent<UIAnchor>().panelContainer = panel;
            controlButton.GetComponent<UIAnchor>().panelContainer = panel;
            buttonLabel.GetComponent<UIAnchor>().panelContainer = panel;

            if (style == BarStyle.HAVE_SUB) {
                UIButton bt = barBg.AddComponent<UIButton>();
                bt.tweenTarget = barBg;
            }
        }
    }

    void Update() {
    }

    /// <summary>
    /// MAIN bars come from the BackBarMain prefab; all other styles share BackBar. Example after a
    /// reset: the first bar sits at y 0, the second at -85, and the fourteenth at -1105, which
    /// leaves y at -1190.
    /// </summary>
    public static SettingBackBar addBar(Transform parent, BarStyle style, string Label) {
        SettingBackBar bar;
        if (style == BarStyle.MAIN) {
            if (mainbar == null) mainbar = Resources.Load("Setting/BackBarMain") as GameObject;
            bar = FPanelHelper.toInitPrefab(mainbar, parent).GetComponent<SettingBackBar>();
        } else {
            if (subbar == null) subbar = Resources.Load("Setting/BackBar") as GameObject;
            bar = FPanelHelper.toInitPrefab(subbar, parent).GetComponent<SettingBackBar>();
        }
        bar.style = style;
        bar.title.GetComponent<UILocalize>().key = Label;
        bar.title.GetComponent<UILocalize>().Localize();

        bar.transform.localPosition = new Vector3(0.0f, SettingBackBar.y, 0.0f);
        SettingBackBar.y -= 85.0f;

        return bar;
    }
}

public class SettingPanel : MonoBehaviour {
    public GameObject barContainer;

    void Start() {
        // Without this reset, a second opening would place its bars below where the previous list
        // ended.
        SettingBackBar.y = 0f;        
        SettingBackBar.addBar( barContainer.transform, SettingBackBar.BarStyle.BUTTON, "setLogin").AddButton("logout", logoutClick);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.TEXT, "setID").AddText(GardeVio.HallInfo.instance.player.uid.ToString());

        // autoLogin is stored as an int with 1 meaning on, and setAutoLogin writes back 1 or 0 to
        // match.
        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setAutoLogin").AddRadio(gameObject, "setAutoLogin", UserData.autoLogin == 1);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setVolume").AddSlider(gameObject, "onVolumeSlide", SoundsManager._soundvol);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setSound").AddRadio(gameObject, "soundOpen", SoundsManager.soundOpen);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setEffect").AddRadio(gameObject, "vibrateOpen", SoundsManager.vibrateOpen);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setAutoSit").AddRadio(gameObject, "setAutoSit", UserData.autoSit);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setCardType").AddRadio(gameObject, "setShowCardType", UserData.showCardtype);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setAutoBuy").AddRadio(gameObject, "setAutoBuy", UserData.autoBuy);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.NORMAL, "setUseNewRaise").AddRadio(gameObject, "setUseNewRaise", UserData.useNewRaise);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.HAVE_SUB, "setFeedBack").AddClick(feedbackClick);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.HAVE_SUB, "setQuestion").AddClick(questionClick);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.HAVE_SUB, "setGiveRate").AddClick(rateClick);

        SettingBackBar.addBar(barContainer.transform, SettingBackBar.BarStyle.HAVE_SUB, "setVersion").AddClick(versionClick);
    }

    /// <summary>
    /// Leaves the current panel first, then quits the hall with true.
    /// </summary>
    void logoutClick(GameObject go) {
        FPanelHelper.goBackCurrent(false);
        QuitControl.QuitHall(true);
    }

    void setUseNewRaise(bool b) {
        UserData.useNewRaise = b;
    }

    void setAutoLogin( bool auto) {
        UserData.autoLogin = auto ? 1 : 0;
    }

    void onVolumeSlide(float v) {
        SoundsManager.setSoundVolume(v);
    }

    void soundOpen(bool v) {
        SoundsManager.soundOpen = v;
    }

    void vibrateOpen(bool v) {
        SoundsManager.vibrateOpen = v;
    }

    void setAutoSit(bool v) {
        UserData.autoSit = v;
    }

    void setShowCardType(bool v) {
        UserData.showCardtype = v;
    }
    void setGoldNotice(bool v) {
        UserData.goldNotice = v;
    }
    void setAutoBuy(bool v) {
        UserData.autoBuy = v;
    }
    void feedbackClick(GameObject go) {
        // Passes the player's uid as text, together with the nickname, to the feedback flow.
        LockAccountManager.feedbackClick(GardeVio.HallInfo.instance.player.uid.ToString(), GardeVio.HallInfo.instance.player.nickname);   
    }

    void questionClick(GameObject go) {
        FPanelHelper.createNewPanel("QuestionPrefab", FPanelHelper.MoveType.SubAdd);
    }

    void rateClick(GameObject go) {
        // Unlike the other sub screens, the rating view is loaded under the parent of
        // FPanelHelper.mAnchor rather than pushed with createNewPanel.
        FPanelHelper.loadSource("Hall/FP_RateUs", FPanelHelper.mAnchor.parent);
    }

    void versionClick(GameObject go) {
        FPanelHelper.createNewPanel("VersionPefab", FPanelHelper.MoveType.SubAdd);
    }

    static void DataBack(string data) {
    }

    void Update() {

    }
}
