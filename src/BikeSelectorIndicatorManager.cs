/*
 * Builds one indicator dot per bike under this object and marks the selected one with a different
 * sprite. It also shows or hides the left and right arrows so that no arrow points past either end
 * of the list. PopulateIndicators must run before SetSelected, because SetSelected uses the
 * indicators array that it creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeSelectorIndicatorManager : MonoBehaviour
{
    public GameObject bikeIndicator;
    public Sprite selectedSprite;
    public Sprite deselectedSprite;
    public GameObject leftArrow;
    public GameObject rightArrow;

    private GameObject[] indicators;
    /// <summary>
    /// Index of the dot that currently shows selectedSprite. It starts at 0, so the first
    /// SetSelected call resets dot 0, which is harmless because every dot was just given
    /// deselectedSprite.
    /// </summary>
    private int selectedIndicatorIndex;

    public void PopulateIndicators(int count, int selectedIndex)
    {
        indicators = new GameObject[count];

        for (int i = 0; i < count; i++)
        {
            indicators[i] = Instantiate(bikeIndicator);
            indicators[i].transform.SetParent(transform);
            indicators[i].transform.localScale = Vector3.one;
            // Every dot starts deselected. The SetSelected call that follows marks the chosen one.
            indicators[i].GetComponentInChildren<Image>().sprite = deselectedSprite;
        }
        SetSelected(selectedIndex);

        // With a single bike, SetSelected has just shown the left arrow because index 0 is also
        // the last index. This hides both arrows again.
        if (count == 1)
        {
            HideAllArrowButtons();
        }
    }

    public void HideAllArrowButtons()
    {
        rightArrow.SetActive(false);
        leftArrow.SetActive(false);
    }

    public void SetSelected(int index)
    {
        indicators[selectedIndicatorIndex].GetComponentInChildren<Image>().sprite = deselectedSprite;
        indicators[index].GetComponentInChildren<Image>().sprite = selectedSprite;
        selectedIndicatorIndex = index;

        // The last index is tested first, so when there is only one dot the right arrow is hidden
        // and the left arrow is shown.
        if (index == (indicators.Length - 1))
        {
            rightArrow.SetActive(false);
            leftArrow.SetActive(true);
        }
        else if (index == 0)
        {
            rightArrow.SetActive(true);
            leftArrow.SetActive(false);
        }
        else
        {
            rightArrow.SetActive(true);
            leftArrow.SetActive(true);
        }
    }
}
