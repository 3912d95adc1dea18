using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cash pack of the shop: shows its store price; each pack's class credits its own cash when the
/// store reports it paid.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public Text priceText;

    public void SetPrice(string price)
    {
        priceText.text = price;
    }

    protected static void AddPurchasedCash(int amount)
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddMoney(amount);
    }
}
