/*
 * Fills a UI Text with debug statistics: the total money ever earned, and the average income per
 * play across all unlocked levels, built from the stored per-level data.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfo : MonoBehaviour {
    void Start()
    {
        // The n0 format prints whole numbers with thousands separators, e.g. 12345 becomes 12,345.
        string moneyTotalText = "Total Earned: ${0:n0}";
        moneyTotalText = string.Format(moneyTotalText, GameManager.moneyTotal);
        moneyTotalText = moneyTotalText + "\n" + GetAverageScorePerLevel();

        GetComponent<Text>().text = moneyTotalText;
    }

    private string GetAverageScorePerLevel()
    {
        int totalTimesPlayedAllLevels = 0;
        float totalIncomeAllLevels = 0;

        // Levels are numbered from 1, so the loop covers 1 to levelsUnlocked inclusive. With
        // levelsUnlocked at 0 it does not run.
        for (int i = 1; i <= GameManager.levelsUnlocked; i++)
        {
            GameManager.LevelData data = GameManager.GetLevelData(i);
            totalTimesPlayedAllLevels += data.plays;
            totalIncomeAllLevels += data.totalMoney;
        }

        // With no recorded plays the average is 0.
        float totalAverage = totalTimesPlayedAllLevels > 0 ? totalIncomeAllLevels / totalTimesPlayedAllLevels : 0;
        string averageText = "Average Income/Play for " + GameManager.levelsUnlocked + " unlocked levels played " + totalTimesPlayedAllLevels + " times total: ${0:n0}";
        // The cast cuts off the fraction, e.g. 1000 earned over 3 plays gives 333.33, which is
        // shown as $333.
        averageText = string.Format(averageText, (int)totalAverage);
        return averageText;
    }
}
