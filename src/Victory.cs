/*
 * Runs the end-of-level panel. RevealVictoryScreen waits screenRevealDelay seconds, then shows the
 * panel, starts the money count, records the play and high score, credits the earned cash and
 * unlocks the next level. The double-cash button asks the ad handler for a rewarded video.
 * DoubleCashEarned only sets a flag, and the next Update credits the same amount again and doubles
 * the shown score.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the victory panel, saves the level's stats, credits cash, unlocks the next level and
/// handles the double-cash video reward.
/// </summary>
public class Victory : MonoBehaviour {

	public float screenRevealDelay;
	public MoneyCounter moneyCounter;
	public PlayFader fader;
	public LevelComplete levelComplete;
	private GameObject doubleCashButton;
	private bool hasVideoBeenShown;

	public void RevealVictoryScreen() {
		StartCoroutine (RevealScreenDelayed());
	}

	IEnumerator RevealScreenDelayed() {
		yield return new WaitForSeconds (screenRevealDelay);
		RevealScreen ();
	}

	public void OnNextLevelClicked() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		fader.Hide (true);
	}

	public void OnExitClicked() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		fader.Hide (false);
	}

	public void OnRestartClicked() {
		GameObject.FindGameObjectWithTag ("Canvas").GetComponent<AudioSource> ().Play ();
		GameManager.RestartLevel ();
	}

	private void RevealScreen () {
		moneyCounter.StartCounting ();
		GetComponent<CanvasGroup> ().alpha = 1f;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		gameObject.SetActive (true);
		GetComponent<Animator> ().SetBool ("Opened", true);
		SaveScore ();
		GameManager.UnlockNextLevelAtVictory ();
		levelComplete.SendCustomEvent ();
	}

	private void SaveScore() {
		GameManager.LevelData levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);
		levelData.plays++;
		levelData.UpdateHighScore (moneyCounter.moneyScore.pointsEarned);
		GameManager.SaveLevelData (levelData);
		// This credits pointsEarned before any doubling; PerformCashDouble later adds that same
		// amount once more.
		GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
	}

	public void DoubleCashPressed(GameObject callingButton) {
		doubleCashButton = callingButton;
		GameObject.FindGameObjectWithTag ("Appodeal").GetComponent<AppodealAdsHandler>().ShowDoubleCashRewardedVideo(this);
	}

	public void DoubleCashEarned() {
		hasVideoBeenShown = true;
	}

	void PerformCashDouble() {
		doubleCashButton.SetActive (false);
		// The undoubled amount is added a second time before pointsEarned is doubled. For example,
		// 400 earned credits 400 here on top of the 400 from SaveScore, and the counter then shows
		// 800.
		GameManager.instance.GetComponent<GameManager>().AddMoney(moneyCounter.moneyScore.pointsEarned);
		moneyCounter.moneyScore.pointsEarned *= 2;
		moneyCounter.StartCounting ();
	}

	void Update() {
		// The doubling runs here in Update, not in the ad callback that set the flag, and the flag
		// is cleared so it runs once per reward.
		if (hasVideoBeenShown) {
			PerformCashDouble ();
			hasVideoBeenShown = false;
		}
	}
}
