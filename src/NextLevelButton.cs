/*
 * Shows this button and activates nextLevel only while the selected level index is below
 * PLAY_SCENES_CREATED; otherwise the button hides itself.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {

    public GameObject nextLevel;
    public GameObject nextVideo;
	
	// Use this for initialization
	void Start () {
		if (GameManager.selectedLevelIndex < GameManager.PLAY_SCENES_CREATED)
		{
			gameObject.SetActive(true);
            nextLevel.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
