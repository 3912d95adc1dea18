/// <summary>
/// The cash pack sold as Purchaser.consumableCash0.
/// </summary>
public class ShopItem0 : ShopItem
{
    public static void OnPurchaseCompleted()
    {
        AddPurchasedCash(50000);
    }
}
