/*
 * Holds a level's targets, set per scene, and the completion flags that the goal widgets set once
 * each target is met. Start marks every target left at zero as already complete. IsLevelComplete
 * ANDs the six flags, so it only waits on targets in play, and the time limit is not one of them.
 */
using UnityEngine;

public class Goals : MonoBehaviour {

	public float timeLimit;
	
	public int cash;
	public int frontFlips;
	public int backFlips;
	public float wheelieDuration;
	public float stoppieDuration;
	public int perfectLandings;

	//--- Tracking Completion  ---//
	[HideInInspector]
	public bool cashComplete;
	[HideInInspector]
	public bool ffComplete;
	[HideInInspector]
	public bool bfComplete;
	[HideInInspector]
	public bool wheelieComplete;
	[HideInInspector]
	public bool stoppieComplete;
	[HideInInspector]
	public bool plComplete;

	[HideInInspector]
	public bool levelHasBeenCompletedBefore;

	void Start () {
		InitializeCompleteIndicators();
		
		GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		if (levelData.isComplete)
		{
			// The flag goes on the component found by the Goals tag, the same lookup the goal
			// widgets use.
			Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
			goals.levelHasBeenCompletedBefore = true;
		}
	}
	
	private void InitializeCompleteIndicators()
	{
		if (cash == 0)
		{
			cashComplete = true;
		}
		if (frontFlips == 0)
		{
			ffComplete = true;
		}
		if (backFlips == 0)
		{
			bfComplete = true;
		}
		if (wheelieDuration == 0)
		{
			wheelieComplete = true;
		}
		if (stoppieDuration == 0)
		{
			stoppieComplete = true;
		}
		if (perfectLandings == 0)
		{
			plComplete = true;
		}
	}
	
	public bool IsLevelComplete()
	{
		return cashComplete && ffComplete && bfComplete && wheelieComplete && stoppieComplete && plComplete;
	}
}
