/*
 * Drives the Ready, set, GO! countdown that opens a level. Awake sets the state to
 * PLAY_COUNT_DOWN, and StartCountDown shows the screen and either skips straight to play or starts
 * the countdown. Each CountDown call shows one step and fires the CountDown trigger. The call
 * after GO! hides the screen, reveals the controls and sets the state to PLAY, which TimeLimit
 * waits for.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {

	public Color initialColor;
	public Color finalColor;
	public GamePlay gamePlay;
	public bool ShouldSkipFirst;
	
	private int countDown = 2;
	
	void Awake()
	{
		GameStateManager.gameState = GameStateManager.GameState.PLAY_COUNT_DOWN;
	}
	// Use this for initialization
	void Start () {
	}
	
	public void StartCountDown()
	{
		GetComponent<CanvasGroup>().alpha = 1;
		if (ShouldSkipFirst)
		{
			SkipCountDown();
		}
		else
		{
			StartCoroutine( Initialize() );
		}
	}
	
	private IEnumerator Initialize()
	{
		// A restarted game goes straight to play without the countdown.
		if (!GameManager.isGameRestarted)
		{
			CountDown();
		}
		else
		{
			SkipCountDown();
		}
		yield break;
	}
	
	public void CountDown()
	{
		if (countDown >= 0)
		{
			switch (countDown)
			{
				case 2:
					GetComponentInChildren<Text>().text = "Ready";
					GetComponentInChildren<Text>().color = initialColor;
					break;
				case 1:
					GetComponentInChildren<Text>().text = "set";
					GetComponentInChildren<Text>().color = initialColor;
					break;
				case 0:
					GetComponentInChildren<Text>().text = "GO!";
					GetComponentInChildren<Text>().color = finalColor;
					break;
			}
			GetComponent<Animator>().SetTrigger("CountDown");
		}
		else //count down is over
		{
			//change game state to PLAY and show controls, hide count down
			GetComponent<Animator>().SetTrigger("Hide");
			gamePlay.RevealControlls();
			GameStateManager.gameState = GameStateManager.GameState.PLAY;
		}
		countDown--;
	}
	
	public void SkipCountDown()
	{
		// Setting -1 makes any later CountDown call take the finishing branch instead of showing a
		// step again.
		countDown = -1;
		GetComponent<Animator>().SetTrigger("Hide");
		gamePlay.RevealControlls();
		GameStateManager.gameState = GameStateManager.GameState.PLAY;
	}
	
	public void OnButtonClick()
	{
		SkipCountDown();
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
	}
}
