/*
 * Represents one row in the level list. It loads a level's score, play count and completion from
 * GameManager and shows them. A click starts that level with the chosen bike, falling back to the
 * first bike if the bike being viewed is still locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public GameObject replayIndicator;
    public Text levelText;
    public Text levelScoreText;

    private int level;
    private int score;
    private int plays;
    private bool isComplete;

    public void InitializeLevelItem(int i)
    {
        GameManager.LevelData data = GameManager.GetLevelData(i);
        level = i;
        score = data.score;
        plays = data.plays;
        isComplete = data.isComplete;
        SetGuiElements();
    }

    public void SetGuiElements()
    {
        levelText.text = level.ToString();
        if (isComplete)
        {
            levelScoreText.text = string.Format("+${0:n0}", score);
        }
        else
        {
            levelScoreText.text = "Incomplete";
        }

        // Zero plays hides the replay badge and any positive count shows it. The count text is
        // written in every case.
        if(plays == 0)
        {
            replayIndicator.SetActive(false);
        }
        else if(plays == 1)
        {
            replayIndicator.SetActive(true);
        }
        else if(plays > 1)
        {
            replayIndicator.SetActive(true);
        }
        replayIndicator.GetComponentInChildren<Text>().text = plays.ToString();
    }

    public void OnClickListener()
    {
        BikeSelectionCamera bikeCamera = GameObject.FindGameObjectWithTag("BikeCamera").GetComponent<BikeSelectionCamera>();
        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        // A locked bike cannot be ridden, so the stored selection is reset to bike 0 before the
        // prefab is chosen.
        if(!info.bikeData.isUnlocked)
        {
            GameManager.SetSelectedBikeIndex(0);
        }

        // The prefab is picked by GameManager.selectedBikeIndex, which ShowNextBike and
        // ShowPreviousBike keep equal to the camera's targetIndex, unless the line above has just
        // reset it to 0.
        GameManager.selectedBikeGameObject = GameObject.FindGameObjectWithTag("BikeCamera").GetComponent<BikeSelectionCamera>().bikePrefabs[GameManager.selectedBikeIndex];
        GameManager.LoadLevel(level);
        // HideMenu starts the fade-out. The level load itself is completed later, when
        // MenuFadeInOut.MenuHidden runs.
        GameObject.FindGameObjectWithTag("MenuFader").GetComponent<MenuFadeInOut>().HideMenu();
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }
}
