/*
 * Decides on Start whether to show a hint counting the plays left before the next level unlocks,
 * and unlocks it on the play that reaches unlockAfterPlays. Nothing shows once the next level is
 * already unlocked, before minTimesPlayed is reached, or after the unlock point has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelHint : MonoBehaviour {

	public int minTimesPlayed;
	public int unlockAfterPlays;
	public Sprite unlockedSprite;
	
	private bool shouldShow;
	
	// Use this for initialization
	void Start () {
		if (GameManager.levelsUnlocked > GameManager.selectedLevelIndex)
		{
			shouldShow = false;
			print("next level is unlocked already ");
		}
		else
		{
			GameManager.LevelData levelData = GameManager.GetLevelData(GameManager.selectedLevelIndex);
			int times = levelData.plays + 1; //+1 adds the current play
			if (times >= minTimesPlayed)
			{
				// With minTimesPlayed 2 and unlockAfterPlays 5, stored plays of 2 give times 3 and
				// the hint shows "2". Stored plays of 4 give times 5, so diff is 0 and the next
				// level unlocks.
				int diff = unlockAfterPlays - times;
				if (diff == 0)
				{
					GameManager.UnlockNextLevelAtVictory();
					shouldShow = true;
					GetComponent<Image>().sprite = unlockedSprite;
					GetComponentInChildren<Text>().gameObject.SetActive(false);
					print("Unlock next level");
				}
				else if (diff > 0)
				{
					GetComponentInChildren<Text>().text = diff.ToString();
					shouldShow = true;
					print("levels unlocked " + GameManager.levelsUnlocked + " times left to play " + diff + " plays " + levelData.plays);
				}
				else
				{
					shouldShow = false; //doesn't need to show level played enough
					print("Times left to play is less than 0");
				}
			}
			else
			{
				shouldShow = false;
				print("not played enough to show");
			}
		}
		ShowHint();
	}
	
	public void ShowHint()
	{
		if (shouldShow)
		{
			gameObject.SetActive(true);
			print("Should hide hint");
		}
		else
		{
			gameObject.SetActive(false);
			print("Should show hint");
		}
	}
}
