/// <summary>
/// Which operation panel shows; each value is the panel's slot in OperationControlManager.OSpanels.
/// </summary>
public enum OperationStatus
{
    OS_NONE = -1,
    OS_PREOPERATE = 0,
    OS_TURNYOU = 1,
    OS_BUYCHIP = 2,
    OS_WAIT = 3,
    OS_ADDCHIP = 4,
    OS_LEAVE = 5
}
