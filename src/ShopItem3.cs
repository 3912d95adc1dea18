/// <summary>
/// The cash pack sold as Purchaser.consumableCash3.
/// </summary>
public class ShopItem3 : ShopItem
{
    public static void OnPurchaseCompleted()
    {
        AddPurchasedCash(750000);
    }
}
