/*
 * Runs the objectives panel shown before a level starts. On Start it either hides the panel and
 * starts the countdown at once, or shows it with the level number and fills its rows from the
 * Goals-tagged object. The first case covers shouldSkip, a restarted game or an already completed
 * level. Rows whose target is zero are hidden, and the number of visible rows drives AdjustLayout.
 * A click on the panel hides it and starts the countdown on startScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GoalScreen : MonoBehaviour {

	public ObjectiveItem timeLimit;
	public ObjectiveItem moneyGoal;
	public ObjectiveItem backFlipGoal;
	public ObjectiveItem frontFlipGoal;
	public ObjectiveItem wheelieGoal;
	public ObjectiveItem stoppieGoal;
	public ObjectiveItem perfectLandingGoal;
	public StartScreen startScreen;
	public Text titleText;
	public bool shouldSkip;

	// Use this for initialization
	void Start () {
		// Hiding goes through the CanvasGroup: alpha 0 makes the panel invisible, and turning off
		// raycasts and interactability stops it catching clicks.
		if (shouldSkip)
		{
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			GetComponent<CanvasGroup>().interactable = false;
			GetComponent<CanvasGroup>().alpha = 0;
			startScreen.StartCountDown();
		}
		else
		{
			titleText.text = "LEVEL " + GameManager.selectedLevelIndex;
			GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
			if (GameManager.isGameRestarted || levelData.isComplete)
			{
				GetComponent<CanvasGroup>().blocksRaycasts = false;
				GetComponent<CanvasGroup>().interactable = false;
				GetComponent<CanvasGroup>().alpha = 0;
				startScreen.StartCountDown();
			}
			else
			{
				GetComponent<CanvasGroup>().alpha = 1;
				InitializeObjectives();
			}
		}
	}
	
	void InitializeObjectives()
	{
		// Starts at seven, the time limit plus six optional rows, and drops by one per hidden row.
		// The time limit is always shown, so the lowest count is 1; with no cash and no stoppie
		// target the count is 5.
		int numGoals = 7;
		Goals goals = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>();
		
		timeLimit.gameObject.SetActive(true);
		timeLimit.InitializeTimable(goals.timeLimit);
		
		if (goals.cash > 0)
		{
			moneyGoal.gameObject.SetActive(true);
			moneyGoal.InitializeMoney(goals.cash);
		}
		else
		{
			numGoals--;
			moneyGoal.gameObject.SetActive(false);
		}
		
		if (goals.frontFlips > 0)
		{
			frontFlipGoal.gameObject.SetActive(true);
			frontFlipGoal.InitializeRepeatable(goals.frontFlips);
		}
		else
		{
			numGoals--;
			frontFlipGoal.gameObject.SetActive(false);
		}
		
		if (goals.backFlips > 0)
		{
			backFlipGoal.gameObject.SetActive(true);
			backFlipGoal.InitializeRepeatable(goals.backFlips);
		}
		else
		{
			numGoals--;
			backFlipGoal.gameObject.SetActive(false);
		}
		
		if (goals.wheelieDuration > 0)
		{
			wheelieGoal.gameObject.SetActive(true);
			wheelieGoal.InitializeTimable(goals.wheelieDuration);
		}
		else
		{
			numGoals--;
			wheelieGoal.gameObject.SetActive(false);
		}
		
		if (goals.stoppieDuration > 0)
		{
			stoppieGoal.gameObject.SetActive(true);
			stoppieGoal.InitializeTimable(goals.stoppieDuration);
		}
		else
		{
			numGoals--;
			stoppieGoal.gameObject.SetActive(false);
		}
		
		if (goals.perfectLandings > 0)
		{
			perfectLandingGoal.gameObject.SetActive(true);
			perfectLandingGoal.InitializeRepeatable(goals.perfectLandings);
		}
		else
		{
			numGoals--;
			perfectLandingGoal.gameObject.SetActive(false);
		}
		
		AdjustLayout(numGoals);
	}
	
	private void AdjustLayout(int numGoals)
	{
		switch (numGoals)
		{
			case 6:
				// Only six visible rows change the layout: spacing becomes 20, and because
				// subtracting -35 adds 35, the group's local y rises by 35.
				VerticalLayoutGroup layout = GetComponentInChildren<VerticalLayoutGroup>();
				layout.spacing = 20;
				Vector3 pos = layout.transform.localPosition;
				pos.y -= -35;
				layout.transform.localPosition = pos;
				break;
				
			default:
				break;
		}
	}
	
	public void OnClickListener()
	{
		// Turns off input blocking and starts the countdown, then sets alpha to 0 at once rather
		// than waiting for the Hide animation.
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<Animator>().SetTrigger("Hide");
		startScreen.StartCountDown();
		GetComponent<CanvasGroup>().alpha = 0;
	}
	
	private IEnumerator AlphaZero()
	{
		yield return new WaitForSeconds(0.1f);
		GetComponent<CanvasGroup>().alpha = 0;
	}
}
