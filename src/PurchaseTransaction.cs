/*
 * Sends an analytics transaction for a purchase, with the price converted to decimal and an empty
 * receipt passed as null.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PurchaseTransaction : MonoBehaviour
{
    public void SendTransactionEvent(string productID, float amount, string currency, string receipt)
    {
        // An empty receipt is replaced by null, so the event is sent without receipt data.
        if (string.IsNullOrEmpty(receipt))
        {
            receipt = null;
        }

        Analytics.Transaction(productID, (decimal)amount, currency, receipt, null);

        print("PurchasePerformed.cs: Performed purchase of " + productID + " for " + currency + amount);
    }
}
