using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	
	public PlayFader fader;

	/*
	 * Called when restart button is clicked
	 */
	public void OnRestartClicked ()
	{
		// Time is restored before leaving, since a paused game has timeScale 0.
		Time.timeScale = 1;
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
		GameManager.RestartLevel();
	}
	
	/*
	 * Called when the exit to level selection button is clicked
	 */
	public void OnExitClicked()
	{
		Time.timeScale = 1;
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
		fader.Hide(false);
	}
	
	/*
	 * Pauses game and brings up pause menu
	 */
	public void OnPauseClicked()
	{
		if (GameStateManager.gameState == GameStateManager.GameState.PLAY)
		{
			GetComponent<Animator>().SetBool("Opened", true);
			// Stopping time is delayed 0.2 seconds of scaled time so the "Opened" animation can
			// start first.
			StartCoroutine(PauseDelayed());
			// The state changes at once, so a second click during the delay is ignored.
			GameStateManager.gameState = GameStateManager.GameState.PAUSE;
			GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
		}
	}
	
	private IEnumerator PauseDelayed()
	{
		yield return new WaitForSeconds(0.2f);
		// A resume during the delay has already set the state back to PLAY.
		if (GameStateManager.gameState == GameStateManager.GameState.PAUSE)
		{
			Time.timeScale = 0;
		}
	}
	
	/*
	 * Resumes game and closes pause menu
	 */
	public void OnResumeClicked()
	{
		// Resuming sets time back to 1 and the state to PLAY, so a pending delay leaves time running.
		Time.timeScale = 1;
		GetComponent<Animator>().SetBool("Opened", false);
		GameStateManager.gameState = GameStateManager.GameState.PLAY;
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>().Play();
	}
	
	private void SetAllKinematic(bool isKinematic)
	{
		Rigidbody2D[] rigidbodies = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
			
		foreach (Rigidbody2D body in rigidbodies)
		{
			body.isKinematic = isKinematic;
		}
	}
}
