/*
 * Sends an analytics custom event that records which bike was bought and how many levels were
 * unlocked at that moment, and prints the same facts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BikePurchasePerformed : MonoBehaviour {
    /// <summary>
    /// One static dictionary is reused and cleared before each send. Without the Clear, the second
    /// Add of the same key would throw.
    /// </summary>
    public static Dictionary<string, object> eventData = new Dictionary<string, object>();

    private readonly string customEventName = "BikePurchasePerformed";
    private readonly string eventParameterBikeName = "bike_name";
    private readonly string eventParameterLevelsUnlocked = "levels_unlocked";

    public void SendCustomEvent (string bikeName)
    {
        eventData.Clear ();
        eventData.Add (eventParameterBikeName, bikeName);
        // Read from GameManager's static state at the moment of the call.
        eventData.Add (eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
        Analytics.CustomEvent (customEventName, eventData);

        print ("InAppPurchasePerformed.cs: Purchased " + bikeName + " bike at level " + GameManager.levelsUnlocked);
    }
}
