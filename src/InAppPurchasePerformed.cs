/*
 * Sends an analytics custom event that records how many levels were unlocked when an in-app
 * purchase was made, and prints the same fact.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class InAppPurchasePerformed : MonoBehaviour {
    /// <summary>
    /// Cleared before each send, so the single key can be added again without throwing.
    /// </summary>
    public static Dictionary<string, object> eventData = new Dictionary<string, object>();

    private readonly string customEventName = "InAppPurchasePerformed";
    private readonly string eventParameterLevelsUnlocked = "levels_unlocked";

    public void SendCustomEvent()
    {
        eventData.Clear();
        eventData.Add(eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
        Analytics.CustomEvent(customEventName, eventData);

        print("InAppPurchasePerformed.cs: Purchase performed at level " + GameManager.levelsUnlocked);
    }
}
