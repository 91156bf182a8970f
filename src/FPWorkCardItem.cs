/// <summary>
/// A salary card or prop of the shop or of the player's own list. today "0" means not yet used
/// today; upid is empty until owned.
/// </summary>
public class FPWorkCardItem : FPPayItem
{
    public string pid;
    public string upid;
    public string pchips;
    public string pstones;
    public string timelen;
    public string deaddate;
    public string today;
}
