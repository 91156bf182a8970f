/*
 * Shows a modal alert panel. A static show call loads the panel, adds this component and fills its
 * fields. Start then reads those fields to wire both buttons, set the localized button labels, the
 * content and the title. A click runs the matching callback, then Close, which destroys the panel
 * unless the style is Enforce. Destroying it releases the floating depth registered in Start.
 */
using UnityEngine;

public class FPAlert : MonoBehaviour {
    public enum AlertStyle{
        Warnning,               // 警告
        Message,                // 消息
        Enforce,                // 强制遮蔽
    };

    /// <summary>
    /// Picks the title handling in Start and whether Close destroys the panel: Enforce alerts
    /// survive every button click.
    /// </summary>
    public AlertStyle style = AlertStyle.Message;
	
	/// <summary>
	/// When set, Start hides the cancel button and moves the OK button to x = 0 so the single
	/// button sits centred.
	/// </summary>
	public bool isSingle;
	
	public bool useUILabel;
	
    /// <summary>
    /// Receives the UIButtonMessage calls named by sureEventFunctionName and
    /// cancelEventFunctionName. It is null when show was given null.
    /// </summary>
    private GameObject target;
    public string okBtnName = string.Empty;
    public string noBtnName = string.Empty;
    public string title = "alert";

    public string sureEventFunctionName;
    public string cancelEventFunctionName;

    public UILabel okLabel;
    public UILabel noLabel;
    public string msg;

    /// <summary>
    /// Plain delegates run before the panel closes. They fire alongside the UIButtonMessage call,
    /// not instead of it.
    /// </summary>
    public Callback sureCallBack;
    public Callback cancelCallBack;
    
    private GameObject contentLabel;
    private GameObject titleLabel;
    // Use this for initialization
    void Start () {
        // Registers the panel as floating for depth handling. OnDestroy undoes it, so each alert
        // must end by being destroyed.
        DepthManager.SET_FLOAT(gameObject, false);//缓动深度
        contentLabel = BGTools.FindChild(gameObject, "Content");
        titleLabel = transform.FindChild("Title").gameObject;

        GameObject ok = transform.FindChild("ButtonSure").gameObject;
        GameObject no = transform.FindChild("ButtonCancel").gameObject;
		
		UIEventListener.Get(ok).onClick = OnSureButtonClick;
        UIEventListener.Get(no).onClick = OnCancelButtonClick;

        if (isSingle) {
            no.SetActive(false);
            ok.transform.localPosition = new Vector3(0, ok.transform.localPosition.y, ok.transform.localPosition.z);
        }
        
        // Both buttons need a UIButtonMessage component on the prefab. The function names and
        // target copied here make each click also send a message to target.
        UIButtonMessage messSure    = ok.GetComponent<UIButtonMessage>();
        UIButtonMessage messCancel  = no.GetComponent<UIButtonMessage>();
        messSure.functionName       = sureEventFunctionName;
        messCancel.functionName     = cancelEventFunctionName;
        messSure.target             = target;
		messCancel.target           = target;
        
        okLabel = BGTools.FindChild(gameObject, "okLabel").GetComponent<UILabel>();
        // Empty names fall back to the localization keys "sure" and "cancel". The second show
        // overload never sets these names, so it always gets the defaults.
        if (okBtnName == string.Empty)  okBtnName = "sure";
        okLabel.text = Localization.Localize(okBtnName);
        
        noLabel = BGTools.FindChild(gameObject, "noLabel").GetComponent<UILabel>();
        if (noBtnName == string.Empty)  noBtnName = "cancel";
        noLabel.text = Localization.Localize(noBtnName);
		
		if(useUILabel)
		{
			changeToUILabel();
		}

        // A null msg leaves the prefab's content text as it is.
        if (msg != null)
        {
            setContent(msg, gameObject);
        }

        switch (style)
        {
            case AlertStyle.Warnning:
                // Warnning shows the localized title, or the raw title when no entry exists.
                // Message hides the title (kept, as loadSource hands the open alert to the next show, whose Start finds it).
                // Enforce keeps the prefab title.
                setHead(Localization.Localize(title, title), gameObject);
                break;
            case AlertStyle.Message:
                titleLabel.SetActive(false);
                break;
        }
	}

    // 确定按钮
    void OnSureButtonClick(GameObject e)
    {
        // The callback runs first and Close runs second. An Enforce alert therefore still runs its
        // callback but stays open.
        if (sureCallBack != null)
        {
            sureCallBack();
        }
        Close(null);
    }

    // 取消按钮
    void OnCancelButtonClick(GameObject e)
    {
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
        Close(null);
    }
	
	void OnDestroy()
    {   //alert销毁前执行
        // Pairs with SET_FLOAT in Start.
        DepthManager.DEL_FLOAT(gameObject);//恢复深度
    }

	//强制销毁
	public void Close(GameObject go)
	{
        // Destroying the panel triggers OnDestroy and so releases the depth. Enforce alerts skip
        // this and stay open.
        if (style != AlertStyle.Enforce)
        {
            Destroy(gameObject);
        }
	}
	//子控件设置提示内容
	public void setTextCenter()
    {
    }
	//子控件设置提示内容
	public void setTextTopLeft()
    {
    }

	public void changeToUILabel()
	{
	}

	/// setContent
    private void setContent(string s, GameObject AlertPanel)
    {
		if(contentLabel.GetComponent<UILabel>()!=null)
		{
			// Forcing Update makes the label lay out now, so its size reflects the new text.
			contentLabel.GetComponent<UILabel>().text = s;
			contentLabel.GetComponent<UILabel>().Update();
            // The size check is deferred through FrameDelayCall with 2. It calls setTextTopLeft
            // when the label's height passes 150.
            FrameDelayCall.Add(delegate()
            {
                if (contentLabel.transform.localScale.y > 150f)
                {
                    setTextTopLeft();
                }
            }, 2, this);

		}else{
			contentLabel.GetComponent<UILabel>().text = s;
			contentLabel.GetComponent<UILabel>().Update();
            FrameDelayCall.Add(delegate()
			    {
				    if (contentLabel.GetComponent<UILabel>().relativeSize.y > 5f)
				    {
					    setTextTopLeft();
				    }
			    }
            , 2, this);
		}

    }

    // setHead
    private void setHead(string s, GameObject AlertPanel)
    {
		if(titleLabel.GetComponent<UILabel>()!=null)
		{
			titleLabel.GetComponent<UILabel>().text = s;
		}else{
			titleLabel.GetComponent<UILabel>().text = s;
		}
        
    }


	/// <summary>
	/// Same as show, except that useUILabel is true, so Start calls changeToUILabel.
	/// </summary>
	public static FPAlert showLabel(GameObject target, string sureEventFunctionName, AlertStyle alertStyle, string msg)
	{
		return show(target,sureEventFunctionName,alertStyle,msg,false,true);
	}
    public static FPAlert showLabel(GameObject target, string sureEventFunctionName, string cancelEventFunctionName, AlertStyle alertStyle, string msg)
    {
        return show(target, sureEventFunctionName, cancelEventFunctionName, alertStyle, msg, false, true);
    }
    /// <summary>
    /// Two-button alert with the default button names and useUILabel false.
    /// </summary>
    public static FPAlert show(GameObject target, string sureEventFunctionName, AlertStyle alertStyle, string msg)
    {
        return show(target, sureEventFunctionName, alertStyle, msg, false, false);
    }

    /// <summary>
    /// Only stores values here. The prefab's children are looked up later in Start, which Unity
    /// runs before the component's first Update, so all of these fields are set by then.
    /// </summary>
    public static FPAlert show(GameObject target, string sureEventFunctionName, AlertStyle alertStyle, string msg, bool isSingle, bool useUILabel = false, string okBtnName = "", string noBtnName = "")
    {

        // The panel loads under the parent of FPanelHelper.mAnchor.
        GameObject go = FPanelHelper.loadSource("FP_Alert", FPanelHelper.mAnchor.parent);
        FPAlert alertScript = go.AddComponent<FPAlert>();
		alertScript.isSingle = isSingle;
        alertScript.style = alertStyle;
		alertScript.useUILabel = useUILabel;
        alertScript.target = target;
        alertScript.sureEventFunctionName = sureEventFunctionName;
        alertScript.msg = msg;
        alertScript.okBtnName = okBtnName;
        alertScript.noBtnName = noBtnName;
        return alertScript;
    }

    /// <summary>
    /// Like the other overload, but it also sets the cancel message name and leaves the button
    /// names empty.
    /// </summary>
    public static FPAlert show(GameObject target, string sureEventFunctionName, string cancelEventFunctionName, AlertStyle alertStyle, string msg, bool isSingle, bool useUILabel = false)
    {

        GameObject go = FPanelHelper.loadSource("FP_Alert", FPanelHelper.mAnchor.parent);
        FPAlert alertScript = go.AddComponent<FPAlert>();
        alertScript.isSingle = isSingle;
        alertScript.style = alertStyle;
        alertScript.useUILabel = useUILabel;
        alertScript.target = target;
        alertScript.sureEventFunctionName = sureEventFunctionName;
        alertScript.cancelEventFunctionName = cancelEventFunctionName;
        alertScript.msg = msg;
        return alertScript;
    }
}
