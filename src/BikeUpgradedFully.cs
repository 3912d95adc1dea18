/*
 * Sends an analytics custom event that records which bike reached its full upgrade and how many
 * levels were unlocked at that moment, and prints the same facts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BikeUpgradedFully : MonoBehaviour {
    /// <summary>
    /// Shared static dictionary. It is cleared before every send, so adding the same keys again
    /// does not throw.
    /// </summary>
    public static Dictionary<string, object> eventData = new Dictionary<string, object>();

    private readonly string customEventName = "BikeUpgradedFully";
    private readonly string eventParameterBikeName = "bike_name";
    private readonly string eventParameterLevelsUnlocked = "levels_unlocked";

    public void SendCustomEvent(string bikeName)
    {
       
        eventData.Clear();
        eventData.Add(eventParameterBikeName, bikeName);
        eventData.Add(eventParameterLevelsUnlocked, GameManager.levelsUnlocked);
        Analytics.CustomEvent(customEventName, eventData);

        print("BikeUpgradedFully.cs: " + bikeName + " upgraded fully at level " + GameManager.levelsUnlocked);
    }
}
