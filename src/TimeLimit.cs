/*
 * Runs the level's countdown clock from the Goals time limit. The UpdateTimer coroutine waits out
 * PLAY_COUNT_DOWN, then subtracts frame time while the state stays PLAY. If the time runs out
 * during play, it sets GAME_OVER and reveals gameOver. Leaving PLAY, as a pause does, ends the
 * coroutine without a game over, and ResumeTimer restarts it from the current remaining time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeLimit : MonoBehaviour {

	public GameOver gameOver;

	private float timeRemaining;
	private float timeLimit;
	private float timeElapsed;
	
	// Use this for initialization
	void Start () {
		timeLimit = GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().timeLimit;
		timeRemaining = timeLimit;
		SetText();
		
		// Started by name so that PauseTimer can stop it by the same name.
		StartCoroutine("UpdateTimer");
	}
	
	//Wait until game state is switched to play then update
	private IEnumerator UpdateTimer()
	{
		while (GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN)
		{
			yield return new WaitForEndOfFrame();
		}
		
		while (timeRemaining > 0 && GameStateManager.gameState == GameStateManager.GameState.PLAY)
		{
			timeRemaining-= Time.deltaTime;
			timeElapsed+= Time.deltaTime;
			SetText();
			
			yield return new WaitForEndOfFrame();
		}
		
		if (GameStateManager.gameState == GameStateManager.GameState.PLAY)
		{
			GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;
			gameOver.RevealScreen();
		}
	}
	
	/*
	 * Sets the text for time value
	 */
	private void SetText()
	{
		string roundVal = Mathf.Round( (timeRemaining * 10) ).ToString();
		string wholeNumbers = roundVal.Substring(0, roundVal.Length - 1);
		wholeNumbers = wholeNumbers.Equals(string.Empty) ? "0" : wholeNumbers;
		roundVal = wholeNumbers + "." + roundVal[roundVal.Length-1];
		GetComponentInChildren<Text>().text = roundVal;
	}
	
	public void PauseTimer()
    {
		StopCoroutine("UpdateTimer");
	}
	
	public void ResumeTimer()
	{
		StartCoroutine("UpdateTimer");
	}
	
	public int GetTimeInt()
	{
		// Rounds elapsed time up: 12.1 seconds gives 13.
		return Mathf.CeilToInt(timeElapsed);
	}
}
