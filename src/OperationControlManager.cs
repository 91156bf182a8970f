/*
 * Central switch for the table's operation panels, indexed by OperationStatus. InitPanels fills
 * the array from each manager's static instance, so it has to run after those managers have set
 * instance in Awake. ShowOperationPanel hides the others and calls chuxian on the chosen panel.
 * Showing OS_NONE hides all panels and remembers the previous status, so RestoreLastShowPanel can
 * show it again.
 */
using GardeVio;
using UnityEngine;

public class OperationControlManager : MonoBehaviour
{
    /// <summary>
    /// Fixed array size. Every OperationStatus used as an index must be below 6, and closeOSshow
    /// expects each of the 6 slots to be filled.
    /// </summary>
    private const int MAX_OP_INDEX = 6;

    public static IOperationPanel[] OSpanels = new IOperationPanel[MAX_OP_INDEX];
    private static FrameDelayCall.CallTimeObj operaCall = null;

    public static OperationStatus lastStatus = OperationStatus.OS_NONE;
    private static OperationStatus lastNoNoneStatus = OperationStatus.OS_NONE;

    public static void InitPanels()
    {
        lastStatus = OperationStatus.OS_NONE;
        OSpanels[(int) OperationStatus.OS_PREOPERATE] = PreOperationManager.instance;
        OSpanels[(int) OperationStatus.OS_TURNYOU] = TurnYouManager.instance;
        OSpanels[(int) OperationStatus.OS_BUYCHIP] = BuyChipManager.instance;
        OSpanels[(int) OperationStatus.OS_WAIT] = WaitforNextManager.instance;
        OSpanels[(int) OperationStatus.OS_ADDCHIP] = BetManager.instance;
        OSpanels[(int) OperationStatus.OS_LEAVE] = CancelLeaveManager.instance;
    }

    public static void RestoreLastShowPanel()
    {
        if (lastNoNoneStatus != OperationStatus.OS_NONE)
        {
            ShowOperationPanel(lastNoNoneStatus);
        }
    }

    public static void ShowOperationPanel(OperationStatus type)
    {
        if (type == OperationStatus.OS_NONE)
        {
            // A hide only remembers a real status, so hiding twice in a row keeps the first
            // remembered panel.
            if (lastStatus != OperationStatus.OS_NONE)
            {
                lastNoNoneStatus = lastStatus;
            }
            lastStatus = type;
            closeOSshow();
            return;
        }

        // Asking again for the panel already shown does nothing, so its slide-in is not replayed.
        if (lastStatus == type)
        {
            return;
        }

        lastStatus = type;
        // Showing a real panel drops the remembered one, so RestoreLastShowPanel does nothing
        // until the next hide.
        lastNoNoneStatus = OperationStatus.OS_NONE;

        if (OperationAnimation.operationIsShow)
        {
            closeOSshow();
        }

        OSpanels[(int) type].chuxian();
    }

    public static void newGameClearPanel()
    {
        // A pending leave panel survives the start of a new hand.
        if (lastStatus == OperationStatus.OS_LEAVE)
        {
            return;
        }
        lastStatus = OperationStatus.OS_NONE;
        closeOSshow();
    }

    public static void closeOSshow()
    {
        for (int i = 0; i < MAX_OP_INDEX; i++)
        {
            OSpanels[i].xiaoshi();
        }
    }
}
