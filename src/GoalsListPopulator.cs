/*
 * Sets up the in-level goal widgets on Start. For a level not yet completed, it activates each
 * widget whose target in the Goals-tagged object is above zero and hands it that target. For a
 * completed level it only activates completedGoals. Widgets are never deactivated here, so those
 * with a zero target keep the active state the scene gave them.
 */
using UnityEngine;

public class GoalsListPopulator : MonoBehaviour {

	public GameObject moneyGoal;
	public GameObject backFlipGoal;
	public GameObject frontFlipGoal;
	public GameObject wheelieGoal;
	public GameObject stoppieGoal;
	public GameObject perfectLandingGoal;
	public GameObject completedGoals;

	// Use this for initialization
	void Start () {
		GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
		if (!levelData.isComplete)
		{
			ActivateSetGoals();
		}
		else
		{
			completedGoals.SetActive(true);
		}
	}
	
	private void ActivateSetGoals()
	{
		Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
		
		if (goals.cash > 0)
		{
			// Activation comes before InitializeGoal because the widget finds its Text with
			// GetComponentInChildren, which skips inactive objects.
			moneyGoal.SetActive(true);
			moneyGoal.GetComponent<MoneyGoal>().InitializeGoal(goals.cash);
		}
		if (goals.frontFlips > 0)
		{
			frontFlipGoal.SetActive(true);
			frontFlipGoal.GetComponent<FrontFlipGoal>().InitializeGoal(goals.frontFlips);
		}
		if (goals.backFlips > 0)
		{
			backFlipGoal.SetActive(true);
			backFlipGoal.GetComponent<BackFlipGoal>().InitializeGoal(goals.backFlips);
		}
		if (goals.wheelieDuration > 0)
		{
			wheelieGoal.SetActive(true);
			wheelieGoal.GetComponent<WheelieGoal>().InitializeGoal(goals.wheelieDuration);
		}
		if (goals.stoppieDuration > 0)
		{
			stoppieGoal.SetActive(true);
			stoppieGoal.GetComponent<StoppieGoal>().InitializeGoal(goals.stoppieDuration);
		}
		if (goals.perfectLandings > 0)
		{
			perfectLandingGoal.SetActive(true);
			perfectLandingGoal.GetComponent<PerfectLandingGoal>().InitializeGoal(goals.perfectLandings);
		}
	}
}
