using UnityEngine;
using GardeVio;

// The hall's free-chips button; its dot tells that VIP rewards are waiting.
public class FPFreeBtDr : MonoBehaviour
{
    public static FPFreeBtDr freeBt_Dr = null;

    public UISprite hotPoint;

    public int SetVipPidNum
    {
        set
        {
            hotPoint.enabled = value > 0;
        }
    }

    void Awake()
    {
        freeBt_Dr = this;
    }

    void Start()
    {
        SetVipPidNum = HallInfo.instance.player.vipPidNum;
    }

    // A tap opens the bonus panel (HallTaskContralPanel), which clears this dot while open.
    void OnClick()
    {
        FPanelHelper.loadSource2("Hall/HallTaskContralPanel", FPanelHelper.mAnchor.parent);
    }

    void OnDestroy()
    {
        freeBt_Dr = null;
    }
}
