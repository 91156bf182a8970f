/// <summary>
/// A held VIP membership in HallInfo.vipPidlist; isReceive while its reward can be claimed.
/// </summary>
public class VipInfo
{
    public string pid;
    public bool isReceive;
}
