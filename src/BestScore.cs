/*
 * Shows on a child Text, at game over, either a new-best message or the stored best score for the
 * selected level. Incomplete levels show a fixed notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScore : MonoBehaviour {

	private int bestScore;

	// Use this for initialization
	void Start () {
		GameManager.LevelData levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);
		// Read once at Start, before GameOver saves this run, so it holds the best score from
		// earlier runs.
		bestScore = levelData.score;
	}

	public void DetermineBestScore(int pointsEarned) {
		GameManager.LevelData levelData = GameManager.GetLevelData (GameManager.selectedLevelIndex);
		if (levelData.isComplete) {
			if (GameStateManager.gameState == GameStateManager.GameState.GAME_OVER) { // set best score while game is over.
				if (pointsEarned > bestScore) {
					GetComponent<Text> ().text = "new best Score!";
				} else {
					// The n0 format groups thousands with no decimals; 12345 shows as "Best
					// $12,345" under a comma-grouping culture.
					GetComponent<Text> ().text = string.Format ("Best ${0:n0}", bestScore);
                }
            }
		} else {
			GetComponent<Text> ().text = "level not completed";
		}
		
	}
}
