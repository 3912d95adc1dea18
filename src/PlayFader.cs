using UnityEngine;

/// <summary>
/// The scene change waits for the end of the hide animation, which calls Hidden.
/// </summary>
public class PlayFader : MonoBehaviour {

	private bool isShowing;
	private bool isNewLevel; //hide to launch new level?
	
	// Use this for initialization
	void Start () {
		isShowing = true;
		// After a restart the reveal animation is not triggered.
		if (!GameManager.isGameRestarted)
		{
			GetComponent<Animator>().SetTrigger("Reveal");
		}
	}
	
	/**
     * Starts the hide animation; the scene changes once it has finished
     */
	public void Hide(bool launchNewLevel)
	{
		isNewLevel = launchNewLevel;
		isShowing = false;
		GetComponent<Animator>().SetTrigger("Hide");
	}
	
	/*
	 * Called by PlayFader Animation Hide event, the event is set at the end of Hide Animation
	 */
	public void Hidden()
	{
		// Hidden acts only after Hide has been called, so the event firing on its own does
		// nothing.
		if (!isShowing) //fail safe mechanism
		{
			if (isNewLevel)
			{
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().LoadNextLevel();
            }
			else
			{
				GameManager.ExitLevel();
			}
		}
	}
}
