/// <summary>
/// The cash pack sold as Purchaser.consumableCash1.
/// </summary>
public class ShopItem1 : ShopItem
{
    public static void OnPurchaseCompleted()
    {
        AddPurchasedCash(125000);
    }
}
