/// <summary>
/// The cash pack sold as Purchaser.consumableCash2.
/// </summary>
public class ShopItem2 : ShopItem
{
    public static void OnPurchaseCompleted()
    {
        AddPurchasedCash(300000);
    }
}
