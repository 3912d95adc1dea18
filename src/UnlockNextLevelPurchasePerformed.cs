/*
 * Sends an analytics custom event with the current number of unlocked levels when the next level
 * is bought, and prints it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnlockNextLevelPurchasePerformed : MonoBehaviour
{
    public static Dictionary<string, object> eventData = new Dictionary<string, object>();

    private readonly string customEventName = "UnlockNextLevelPurchasePerformed";
    private readonly string eventParameterLevelUnlocked = "level_unlocked";

    public void SendCustomEvent()
    {
        eventData.Clear();
        // Sends whatever levelsUnlocked holds at call time, so calling it after the unlock reports
        // the newly opened level.
        eventData.Add(eventParameterLevelUnlocked, GameManager.levelsUnlocked);
        Analytics.CustomEvent(customEventName, eventData);

        print("UnlockNextLevelPurchasePerformed.cs: Purchased level " + GameManager.levelsUnlocked);
    }
}
