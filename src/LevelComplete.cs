/*
 * Reports a level's first completion to analytics. The level ID and the attempt number are
 * captured when the level starts, and the time and points are read from the time limit and score
 * components when the event is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class LevelComplete : MonoBehaviour {
    [HideInInspector]
    public bool shouldSend = true;

    public TimeLimit timeLimit;
    public MoneyScore moneyScore;

    //Event Values
    private int level_id;
    private int time_elapsed;          
    private int points_earned;
    private int attempt_number;

    public static Dictionary<string, object> eventData = new Dictionary<string, object>();

    private readonly string customEventName = "LevelComplete";

    void Awake()
    {
        GameManager.LevelData intialData = GameManager.GetLevelData(GameManager.selectedLevelIndex);

        level_id = intialData.levelIndex;
        // Reads the play count before this run is recorded, so the first attempt reports 1. Taking
        // it in Awake keeps later saves during the run from changing it.
        attempt_number = intialData.plays + 1;
    }

    public void SendCustomEvent()
    {
        // Needs an object tagged Goals in the scene. Levels completed before send nothing, so each
        // level is reported only for its first completion.
        Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
        if (goals.levelHasBeenCompletedBefore)
        {
            return;
        }

        UpdateValues();

        //Post Event
        eventData.Clear();
        eventData.Add("level_id", level_id);
        eventData.Add("time_elapsed", time_elapsed);
        eventData.Add("points_earned", points_earned);
        eventData.Add("attempt_number", attempt_number);
        Analytics.CustomEvent(customEventName, eventData);

        print("LevelComplete.cs: Sent analytics");
    }

    /// <summary>
    /// Fills time and points just before sending, so they reflect the end of the run.
    /// </summary>
    private void UpdateValues()
    {
        time_elapsed = timeLimit.GetTimeInt();
        points_earned = moneyScore.pointsEarned;
    }
}
