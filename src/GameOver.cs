/*
 * Runs the end-of-run screen. RevealGameOverScreen waits screenRevealDelay and then shows the
 * panel and starts the money counter. It then shows the best score and saves plays, the high score
 * and money. After gameStopDelay, every Rigidbody2D is frozen and counting stops. A rewarded video
 * can double the cash: the ad handler calls DoubleCashEarned, which sets a flag, and the next
 * Update performs the doubling.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

	public float screenRevealDelay;
	public float gameStopDelay;
	public MoneyCounter moneyCounter;
	public PlayFader fader;
	private bool isOpened;
	private GameObject doubleCashButton;
	private bool hasVideoBeenShown;

	public void RevealGameOverScreen() {
		print ("Reveal game over screen called");
		StartCoroutine (RevealScreenDelayed());
	}

	IEnumerator RevealScreenDelayed() {
		yield return new WaitForSeconds (screenRevealDelay);
		RevealScreen ();
	}

	public void OnExitClicked() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		fader.Hide (false);
	}

	public void OnRestartClicked() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		GameManager.RestartLevel ();
	}

	public void RevealScreen () {
		moneyCounter.StartCounting ();
		GetComponent<CanvasGroup> ().alpha = 1f;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		gameObject.SetActive (true);
		GetComponent<Animator> ().SetBool ("Opened", true);
		StartCoroutine (SetAllKinematic ());
		// Must run before SaveScore so BestScore compares against the score stored before this
		// run.
		GetComponentInChildren<BestScore> ().DetermineBestScore (moneyCounter.moneyScore.pointsEarned);
		SaveScore ();
	}

	private void SaveScore() {
		GameManager.LevelData levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);
		levelData.plays++;
		levelData.UpdateHighScore (moneyCounter.moneyScore.pointsEarned);
		GameManager.SaveLevelData (levelData);
        // The run's earnings are added to the player's total money here, once per reveal.
        GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
	}
        
	IEnumerator SetAllKinematic() {
		yield return new WaitForSeconds (gameStopDelay);
		// stop everything! Set all rigidbodies to kinematic including the background mountains.
		Rigidbody2D[] bodies = FindObjectsOfType (typeof(Rigidbody2D)) as Rigidbody2D[];
		foreach (Rigidbody2D body in bodies) {
			body.isKinematic = true;
		}
		moneyCounter.StopCounting ();
	}

	/// <summary>
	/// The button is kept so PerformCashDouble can hide it after the reward arrives.
	/// </summary>
	public void DoubleCashPressed(GameObject callingButton) {
		doubleCashButton = callingButton;
		GameObject.FindGameObjectWithTag ("Appodeal").GetComponent<AppodealAdsHandler>().ShowDoubleCashRewardedVideo(this);
	}

	public void DoubleCashEarned() {
		hasVideoBeenShown = true;
	}

	void PerformCashDouble() {
		doubleCashButton.SetActive (false);
        // Adding pointsEarned again gives the total money the second half of the double. The
        // displayed points are then doubled and recounted.
        GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
		moneyCounter.moneyScore.pointsEarned *= 2;
		moneyCounter.StartCounting ();
	}
		
	void Update() {
		// The flag defers the doubling from the ad callback to this component's next frame.
		if (hasVideoBeenShown) {
			PerformCashDouble ();
			hasVideoBeenShown = false;
		}
	}
}
