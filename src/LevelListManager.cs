/*
 * Fills the level list with one LevelItem per unlocked level, newest first, and keeps the
 * next-level tile in step with how many levels exist. AddNextLevel unlocks one more level, inserts
 * its row with a reveal animation, and has the PageSelector lay out the list again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelListManager : MonoBehaviour
{
    public GameObject levelItemPrefab;
    public NextLevelItem nextLevel;
    public PageSelector pageSelector;

    private void Start()
    {
        StartCoroutine(InitializeLevels());
    }

    IEnumerator InitializeLevels()
    {
        // When every created level is already unlocked, the buy tile is replaced by the
        // coming-soon tile.
        if (GameManager.levelsUnlocked == GameManager.PLAY_SCENES_CREATED)
        {
            nextLevel.comingSoon.SetActive(true);
            nextLevel.nextLevel.SetActive(false);
        }

        yield return new WaitForEndOfFrame();

        // Counts down from the highest unlocked level to 1, so level 1 becomes the last child.
        // With 3 unlocked levels, the order is 3, 2, 1.
        for (int i = GameManager.levelsUnlocked; i > 0; i--)
        {
            LevelItem levelItem = Instantiate(levelItemPrefab).GetComponent<LevelItem>();
            levelItem.InitializeLevelItem(i);
            levelItem.transform.SetParent(transform);
            levelItem.GetComponent<Animator>().SetTrigger("Normal");
        }
    }

    void InitializeNewLevel()
    {
        LevelItem levelItem = Instantiate(levelItemPrefab).GetComponent<LevelItem>();
        levelItem.InitializeLevelItem(GameManager.levelsUnlocked);
        levelItem.transform.SetParent(transform);
        // Sibling index 1 puts the new row right after the first child, ahead of the older levels,
        // which keeps the newest-first order.
        levelItem.transform.SetSiblingIndex(1);
        levelItem.GetComponent<Animator>().SetTrigger("Reveal");
    }

    public void AddNextLevel()
    {
        // The check runs before the unlock. With PLAY_SCENES_CREATED 10 and 9 levels unlocked, 9 +
        // 1 equals 10, so this purchase takes the last level and the tile switches to coming soon.
        if ((GameManager.levelsUnlocked + 1) == GameManager.PLAY_SCENES_CREATED)
        {
            nextLevel.comingSoon.SetActive(true);
            nextLevel.nextLevel.SetActive(false);
        }
        else if (GameManager.levelsUnlocked < GameManager.PLAY_SCENES_CREATED)
        {
            nextLevel.comingSoon.SetActive(false);
            nextLevel.nextLevel.SetActive(true);
        }
        
        GameManager.UnlockNextLevel();
        // The new row is built from levelsUnlocked as read after UnlockNextLevel, so the unlock
        // must run first.
        InitializeNewLevel();
        StartCoroutine(pageSelector.RecalculateLayout());
    }
}
