/*
 * Shows a waiting panel between hands and picks its message by room type. chuxian and xiaoshi are
 * the show and hide hooks called through OperationControlManager, and each slides the panel with
 * OperationAnimation.
 */
using GardeVio;
using UnityEngine;

public class WaitforNextManager : MonoBehaviour, IOperationPanel
{
    public static WaitforNextManager instance;
    public UILabel label;

    private bool vis;

    private void Awake()
    {
        instance = this;
    }

    ///<summary>操作面板显示</summary>
    public void chuxian()
    {
        vis = true;
        Debuger.oLLog("+++++++++++++++++Wating");
        instance.gameObject.GetComponent<OperationAnimation>().StartDownPlane();
        // Sit-and-go rooms show the "match_palyers" text; all other rooms show "waitnext".
        if (RoomData.isSng(HallInfo.instance.currentRoomInfo.sngid))
        {
            label.text = Localization.Localize("match_palyers");
        }
        else
        {
            label.text = Localization.Localize("waitnext");
        }
    }

    ///<summary>操作面板隐藏</summary>
    public void xiaoshi()
    {
        vis = false;
        Debuger.oLLog("________________xiaoshiWating");
        instance.gameObject.GetComponent<OperationAnimation>().ReturnStartPos();
    }
}
