/// <summary>
/// A chip pack sold through the platform store.
/// </summary>
public class PayItem
{
    public string name;
    public string icon;
    public long golds;
    public string price;
    public string currency;
    public string symbol;
    public string requestUrl;
}
