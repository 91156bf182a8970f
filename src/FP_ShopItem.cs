/// <summary>
/// A shop entry slot of FP_ShopManger.items.
/// </summary>
public class FP_ShopItem
{
}
