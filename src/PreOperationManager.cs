/*
 * Manages the pre-action checkboxes shown before the player's turn. The four options are call,
 * fold/check, check and check-or-fold. Each tick sends its PokerOperation to the server at once
 * through SendCmd and stores it; an untick stores and sends 0. showAddCall updates the call label
 * and withdraws a ticked call when the amount to call rose. toSendCmd resends whatever is stored
 * and then clears it. chuxian and xiaoshi are the show and hide hooks used by
 * OperationControlManager.
 */
using GardeVio;
using UnityEngine;

public class PreOperationManager : MonoBehaviour, IOperationPanel
{
    public static PreOperationManager instance = null;
    public GameObject CatchCheckBox;
    public GameObject GiveUpCheckBox;
    public GameObject PassCheckBox;
    public GameObject PassOrGiveCheckBox;
    public UILabel callLable;

    /// <summary>
    /// Static, so the choice is visible without the instance, and it is shared across instances.
    /// </summary>
    public static bool haveOperation;
    /// <summary>
    /// -1 means nothing stored. An untick stores 0, not -1, so a later toSendCmd still sends 0.
    /// </summary>
    private int operationType = -1;
    /// <summary>
    /// Last amount to call, capped at the player's room chips. It starts at 0, so the first
    /// positive amount counts as a rise.
    /// </summary>
    private long catchCount;
    private bool isChangeCatch;
    private bool vis;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(CatchCheckBox).onClick = PreCatchFunction;
        UIEventListener.Get(GiveUpCheckBox).onClick = PreGiveUpFunction;
        UIEventListener.Get(PassCheckBox).onClick = PrePassFunction;
        UIEventListener.Get(PassOrGiveCheckBox).onClick = PrePassOrGiveUpFunction;
    }


    /// <summary>
    /// Each of the four handlers reads the clicked checkbox's isChecked and either sends its
    /// operation or 0.
    /// </summary>
    public void PreCatchFunction(GameObject CB)
    {
        bool isCheck = CB.GetComponent<UICheckbox>().isChecked;
        if (isCheck)
        {
            toOperationCOM(true, (int) PokerOperation.CATCH);
        }
        else
        {
            toOperationCOM(false, 0);
        }
    }

    public void PreGiveUpFunction(GameObject CB)
    {
        bool isCheck = CB.GetComponent<UICheckbox>().isChecked;
        if (isCheck)
        {
            toOperationCOM(true, (int) PokerOperation.GIVEUPPASS);
        }
        else
        {
            toOperationCOM(false, 0);
        }
    }

    public void PrePassFunction(GameObject CB)
    {
        bool isCheck = CB.GetComponent<UICheckbox>().isChecked;
        if (isCheck)
        {
            toOperationCOM(true, (int) PokerOperation.PASS);
        }
        else
        {
            toOperationCOM(false, 0);
        }
    }

    public void PrePassOrGiveUpFunction(GameObject CB)
    {
        bool isCheck = CB.GetComponent<UICheckbox>().isChecked;
        if (isCheck)
        {
            toOperationCOM(true, (int) PokerOperation.GIVEUPORPASS);
        }
        else
        {
            toOperationCOM(false, 0);
        }
    }

    /// <summary>
    /// The choice is sent immediately, not kept for the turn; toSendCmd later resends it.
    /// </summary>
    public void toOperationCOM(bool haveOperationT = true, int OpeType = -1)
    {
        haveOperation = haveOperationT;
        operationType = OpeType;

        SendCmd(OpeType);
    }

    public void toSendCmd()
    {
        Debuger.oLLog("_________&operationType:" + operationType);
        if (operationType != -1)
        {
            SendCmd(operationType);
        }
        // Reset after every call, whether or not anything was sent.
        haveOperation = false;
        operationType = -1;
    }

    public void showCall()
    {
        callLable.text = Localization.instance.Get("call");
    }

    public void showAddCall(long topChip)
    {
        // checkChip is min(topChip, room chips). Example: with room chips 500 and topChip 800,
        // checkChip is 500 and the label reads "allin". A later topChip of 300 gives 300, which is
        // not above 500, so no rise is recorded.
        long checkChip = topChip > HallInfo.instance.player.roomchip ? HallInfo.instance.player.roomchip : topChip;
        if (checkChip > catchCount)
        {
            isChangeCatch = true;
        }
        else
        {
            isChangeCatch = false;
        }
        catchCount = checkChip;
        // This compares topChip itself: a topChip equal to the room chips still shows the
        // follow-chip text.
        if (topChip > HallInfo.instance.player.roomchip)
        {
            callLable.text = Localization.instance.Get("allin");
        }
        else
        {
            callLable.text = string.Format(Localization.instance.Get("followchip"),
                NumberUtil.formatLongNumber(topChip.ToString()));
        }
        toCheckCatch();
    }

    public void toCheckCatch()
    {
        // A ticked call pre-action is withdrawn when the amount to call rose. The boxes clear and
        // 0 is stored and sent, as when unticked.
        if (haveOperation && operationType == (int) PokerOperation.CATCH && isChangeCatch)
        {
            // Unticks every box, so the player has to choose again for the new amount.
            cearSelect();
            toOperationCOM(false, 0);
        }
    }

    ///<summary>预操作发送消息</summary>
    private void SendCmd(int type)
    {
        Debuger.oLLog("______预操作发送______:" + type);
        THSocketHandler.onlyone.sendPreOperation(type);
    }

    ///<summary>操作面板显示</summary>
    public void chuxian()
    {
        vis = true;
        cearSelect();
        // Uses the static instance, not this, to find the animation.
        instance.GetComponent<OperationAnimation>().StartDownPlane();
    }

    public void cearSelect()
    {
        // Guards on the static instance, but then touches this object's own checkboxes.
        if (instance == null)
        {
            return;
        }
        CatchCheckBox.GetComponent<UICheckbox>().isChecked = false;
        GiveUpCheckBox.GetComponent<UICheckbox>().isChecked = false;
        PassCheckBox.GetComponent<UICheckbox>().isChecked = false;
        PassOrGiveCheckBox.GetComponent<UICheckbox>().isChecked = false;
    }

    ///<summary>操作面板隐藏</summary>
    public void xiaoshi()
    {
        vis = false;
        instance.GetComponent<OperationAnimation>().ReturnStartPos();
    }
}
