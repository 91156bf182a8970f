/*
 * Builds an activity browser from the shared HallActivePanel.activeObjArray. startActiveData
 * creates one button per entry, stacked downward in a column under buttContral. It highlights the
 * button whose ID matches the passed object and shows that entry's texture and text. Each
 * AciveButtInfo carries the ActiveTextureInfo data for its button. A click on any button
 * re-highlights the buttons and shows the clicked entry, and the close button destroys the whole
 * panel.
 */
using System.Collections;
using UnityEngine;

public class AciveButtInfo : MonoBehaviour
{
    public ActiveTextureInfo _activeInfo;
    public UILabel buttName;

    public ActiveTextureInfo activeInfo
    {
        get { return _activeInfo; }
        // The label is only updated for a non-null value, so assigning null keeps the previous
        // name on screen.
        set
        {
            _activeInfo = value;
            if (value != null)
            {
                buttName.text = value.activeName;
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
    }
}

public class ActiveShowPanel : MonoBehaviour
{
    public UILabel tiplab; //活动的文字描述
    public UIEventListener closebutt; // 关闭界面button
    public Transform buttContral; //所有的活动button的父控件
    public UITexture texture; //活动显示纹理
    /// <summary>
    /// Running vertical offset for the next button. It resets to 0 on each startActiveData call and
    /// drops by 70 per button, so buttons sit at y 0, -70, -140 and so on.
    /// </summary>
    private float Pos_Y;

    /// <summary>
    /// Holds the buttons created by the latest startActiveData call. activeButtlistener walks this
    /// list to reset the highlight of every other button.
    /// </summary>
    private ArrayList buttObjArray = new ArrayList();
    // Use this for initialization
    private void Start()
    {
        // Paired with the removal in OnDestroy, so the destroyed panel leaves no handler on the
        // close button.
        closebutt.onClick += close;
    }

    private void OnDestroy()
    {
        closebutt.onClick -= close;
    }

    /// <summary>
    /// The passed object must carry an ActiveTextureInfo, because its ID picks the entry shown
    /// first. The list is cleared before rebuilding, so only the buttons made in this call are
    /// tracked afterwards.
    /// </summary>
    public void startActiveData(GameObject obj)
    {
        int arrayCount = HallActivePanel.activeObjArray.Count;
        ActiveTextureInfo paramActiveInfo = obj.GetComponent<ActiveTextureInfo>();
        Pos_Y = 0;
        buttObjArray.Clear();
        for (int i = 0; i < arrayCount; i++)
        {
            ActiveTextureInfo tempActiveInfo =
                ((GameObject) HallActivePanel.activeObjArray[i]).GetComponent<ActiveTextureInfo>();
            GameObject buttobj = (GameObject) Instantiate(Resources.Load("Hall/activeButton"));
            buttobj.transform.parent = buttContral;
            buttobj.transform.localPosition = new Vector3(0, Pos_Y, 0);
            buttobj.transform.localScale = Vector3.one;
            AciveButtInfo buttInfo = buttobj.GetComponent<AciveButtInfo>();
            // Assigning through the property also copies activeName onto the button's label.
            buttInfo.activeInfo = tempActiveInfo;
            // When several entries share the same ID, each of them is highlighted and shown in
            // turn, and the last one's texture and text remain on screen.
            if (buttInfo.activeInfo.ID == paramActiveInfo.ID)
            {
                UISprite sp = buttobj.transform.GetChild(0).GetComponent<UISprite>();
                sp.spriteName = "selectButt";
                selectActiveInfo(buttobj);
            }
            buttobj.GetComponent<UIEventListener>().onClick += activeButtlistener;
            buttObjArray.Add(buttobj);
            Pos_Y -= 70;
        }
    }

    private void selectActiveInfo(GameObject obj)
    {
        AciveButtInfo buttInfo = obj.GetComponent<AciveButtInfo>();
        if (buttInfo.activeInfo == null)
        {
            return;
        }
        texture.mainTexture = buttInfo.activeInfo.texture;
        // A non-empty description replaces the composed text completely. Otherwise the text is
        // built from introduce, time and prize, skipping empty ones, each with a colour-tagged
        // localized heading and a blank line after it. For example, with only time set, the text
        // is "[FFFD43]<active_time>[-] <time>\n\n".
        if (string.IsNullOrEmpty(buttInfo.activeInfo.description))
        {
            tiplab.text = string.Empty;
            if (!string.IsNullOrEmpty(buttInfo.activeInfo.introduce))
            {
                tiplab.text += "[FFFD43]" + Localization.instance.Get("active_introduction") + "[-] " +
                               buttInfo.activeInfo.introduce + "\n\n";
            }
            if (!string.IsNullOrEmpty(buttInfo.activeInfo.time))
            {
                tiplab.text += "[FFFD43]" + Localization.instance.Get("active_time") + "[-] " +
                               buttInfo.activeInfo.time + "\n\n";
            }
            if (!string.IsNullOrEmpty(buttInfo.activeInfo.prize))
            {
                tiplab.text += "[FFFD43]" + Localization.instance.Get("active_gift") + "[-] " +
                               buttInfo.activeInfo.prize + "\n\n";
            }
        }
        else
        {
            tiplab.text = buttInfo.activeInfo.description;
        }

        //使用延迟以解决显示的bug
        FrameDelayCall.Add(() => { tiplab.depth = 13; }, 2);
    }

    /// <summary>
    /// Every tracked button whose ID equals the clicked button's ID causes the clicked button to be
    /// marked "selectButt" and its content shown. Every other button gets "clickButt". Because the
    /// clicked button is in the list, it matches at least itself.
    /// </summary>
    private void activeButtlistener(GameObject obj)
    {
        int arrayCount = buttObjArray.Count;
        AciveButtInfo buttInfo = obj.GetComponent<AciveButtInfo>();
        if (buttInfo.activeInfo == null)
        {
            return;
        }

        for (int i = 0; i < arrayCount; i++)
        {
            AciveButtInfo otherButtInfo = ((GameObject) buttObjArray[i]).GetComponent<AciveButtInfo>();
            if (buttInfo.activeInfo.ID == otherButtInfo.activeInfo.ID)
            {
                UISprite sp = obj.transform.GetChild(0).GetComponent<UISprite>();
                sp.spriteName = "selectButt";
                selectActiveInfo(obj);
            } else
            {
                UISprite sp = ((GameObject)buttObjArray[i]).transform.GetChild(0).GetComponent<UISprite>();
                sp.spriteName = "clickButt";
            } 
        }
    }

    private void close(GameObject obj)
    {
        Destroy(gameObject);
    }
}

public class ActiveTextureInfo : MonoBehaviour
{
    /// <summary>
    /// -1 serves as the default ID, and IDs are compared only for equality.
    /// </summary>
    public int ID = -1;
    public Texture texture;
    public string url = string.Empty;
    public string introduce = string.Empty;
    public string time = string.Empty;
    public string prize = string.Empty;
    public string description = string.Empty;
    public string activeName = string.Empty;
    /// <summary>
    /// Not read anywhere in this file.
    /// </summary>
    public int sort = 0;
    // Use this for initialization
    private void Start()
    {
    }
}
