// Stand-in for NGUI's event system and controls (UICamera, UIEventListener, UIButtonMessage, UIButtonColor, UIButton,
// UICheckbox, UISlider, UIScrollBar, UIInput, UIPopupList). No pointer here: UICamera.Click (stand-in only) delivers a click.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public bool useMouse = true;
    public bool useTouch = true;
    public static MouseOrTouch currentTouch;
    public static Camera currentCamera;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    static GameObject mSel;

    // Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one, as NGUI does.
    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value) return;
            if (mSel != null) mSel.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            mSel = value;
            if (mSel != null) mSel.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Stand-in only: a tap on go as NGUI delivers it (OnPress true, select, OnPress false, OnClick). An inactive object,
    // one whose collider is disabled (UIButton.isEnabled false) or one under a UICamera with this platform's pointer
    // (touch on phones, else mouse) switched off gets nothing, as in NGUI.
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UICamera uc = NGUITools.FindInParents<UICamera>(go);
        bool phone = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
        if (uc != null && !(phone ? uc.useTouch : uc.useMouse)) return false;
        Camera cam = uc != null && uc.GetComponent<Camera>() != null ? uc.GetComponent<Camera>() : Camera.main;
        Vector3 sp = cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
        currentCamera = cam;
        currentTouch = new MouseOrTouch { pos = new Vector2(sp.x, sp.y) };
        lastHit = new RaycastHit();
        hoveredObject = go;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        selectedObject = go;
        if (go.activeInHierarchy) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (go.activeInHierarchy) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
        return true;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    /// <summary>
    /// Only clicks are forwarded in this stub; NGUI's UIEventListener also has delegates for press,
    /// hover, select, drag, drop, key, scroll and submit.
    /// </summary>
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // NGUI's default trigger: the click.
    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    /// <summary>
    /// There is no hover color: NGUI's UIButtonColor also tints on OnHover, which this stub
    /// ignores.
    /// </summary>
    public Color pressed = Color.grey;
    protected Color mColor;
    protected bool mStarted;

    public Color defaultColor { get { if (!mStarted) Init(); return mColor; } set { if (!mStarted) Init(); mColor = value; } }

    protected void Init()
    {
        mStarted = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        mColor = w != null ? w.color : Color.white;
    }

    // The target's widget takes the color at once (NGUI fades it over duration).
    protected void SetColor(Color c)
    {
        if (!mStarted) Init();
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = c;
    }

    protected virtual void OnPress(bool isPressed) { if (enabled) SetColor(isPressed ? pressed : mColor); }
}

public class UIButton : UIButtonColor
{
    // As in NGUI: the collider decides; without one the button counts as disabled.
    public bool isEnabled
    {
        get { Collider col = GetComponent<Collider>(); return col != null && col.enabled; }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col == null || col.enabled == value) return;
            col.enabled = value;
            // This stub uses a fixed grey, where NGUI's UIButton takes its settable disabledColor,
            // grey by default.
            SetColor(value ? defaultColor : Color.grey);
        }
    }

    protected override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }
}

public class UICheckbox : MonoBehaviour
{
    public static UICheckbox current;

    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    bool mChecked = true;
    bool mStarted = false;

    public bool isChecked
    {
        get { return mChecked; }
        // This stub has no optionCanBeNone from NGUI, so a checked radio option cannot be
        // unchecked by setting false; it clears only when another option in its group is checked.
        set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    /// <summary>
    /// No check sprite is shown or hidden here, as NGUI's UICheckbox does with checkSprite.
    /// </summary>
    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        current = this;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        current = null;
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);
    public static UISlider current;

    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;
    [SerializeField] float rawValue = 1f;

    public float sliderValue { get { return rawValue; } set { Set(value, false); } }

    void Start() { Set(rawValue, true); }

    public void ForceUpdate() { Set(rawValue, true); }

    /// <summary>
    /// There are no numberOfSteps, foreground or thumb here: NGUI snaps to steps and resizes its
    /// sprites at this point, while this stub only stores the value and notifies.
    /// </summary>
    void Set(float input, bool force)
    {
        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;
        if (!force && rawValue == val) return;
        rawValue = val;
        float next = val;
        current = this;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, next, SendMessageOptions.DontRequireReceiver);
        if (onValueChange != null) onValueChange(next);
        current = null;
    }
}

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);
    public delegate void OnDragFinished();

    public OnScrollBarChange onChange;
    public OnDragFinished onDragFinished;
    [SerializeField] float mScroll = 0f;

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mScroll == val) return;
            mScroll = val;
            if (onChange != null) onChange(this);
        }
    }

    /// <summary>
    /// Empty in this stub; NGUI's ForceUpdate resizes the scroll bar's sprites to scrollValue and
    /// barSize.
    /// </summary>
    public void ForceUpdate() { }

    // A drag of the thumb ends with the release, as in NGUI.
    void OnPress(bool isPressed) { if (!isPressed && onDragFinished != null) onDragFinished(); }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    [SerializeField] string mText = "";
    bool mSelected;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            Show(mText);
        }
    }

    protected virtual void Show(string s) { if (label != null) label.text = s; }

    public bool selected { get { return mSelected; } set { UICamera.selectedObject = value ? gameObject : (UICamera.selectedObject == gameObject ? null : UICamera.selectedObject); } }

    /// <summary>
    /// This only records the state here; NGUI also opens the on-screen keyboard on phones and shows
    /// a caret.
    /// </summary>
    void OnSelect(bool isSelected) { mSelected = isSelected; }

    // Typed characters arrive as NGUI's UICamera sends them: backspace erases, a line end submits.
    void OnInput(string input)
    {
        // No maxChars or validator limits the text here, unlike NGUI's UIInput.
        if (!mSelected || !enabled) return;
        string t = mText;
        foreach (char c in input)
        {
            if (c == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); }
            else if (c == '\r' || c == '\n')
            {
                text = t;
                current = this;
                (eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
                current = null;
                selected = false;
                return;
            }
            else if (c >= ' ') t += c;
        }
        text = t;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    [SerializeField] string mSelectedItem;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            // This updates no textLabel here; NGUI writes the selection to its label, localized
            // when asked.
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            current = this;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
            current = null;
        }
    }
}
