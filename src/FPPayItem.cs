/// <summary>
/// A chip or gem pack of the shop.
/// </summary>
public class FPPayItem
{
    public string name;
    public string purpose;
    public string icon;
    public string symbol;
    public string money;
    public string omoney;
    public string paykey;
    public string productid;
    public int ishot;
}
