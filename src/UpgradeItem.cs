/*
 * Runs a two-tap purchase of one part upgrade for the bike the garage camera has on show. The
 * first tap reveals the cost, and the second checks GameManager.money against it, charges it,
 * raises that part's level in the bike's data and saves it. After a purchase the row asks its
 * parent UpgradeManager to update its information. isShowingPrice records which tap comes next;
 * HidePrice, a purchase or a denied purchase resets it. A cost of -1 turns every tap into a
 * denial.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade row of the garage: shows its part's level and the next level's cost. The first tap
/// shows the price, the second buys the level for the bike on show.
/// </summary>
public class UpgradeItem : MonoBehaviour
{
    public enum UpgradePart
    {
        ENGINE,
        BRAKES,
        ARMOUR,
        HANDLING
    }

    public UpgradePart part;
    public Text levelText;
    public Text costText;
    public Animator purchaseAnimator;

    [HideInInspector]
    public AudioSource audio;

    /// <summary>
    /// Cost of the next level as last set. -1 marks the maxed part, and OnClickListener checks for
    /// it before anything else.
    /// </summary>
    private int upgradeCost;
    private bool isShowingPrice;

    /// <summary>
    /// A cost of -1 means the part is already on level 10.
    /// </summary>
    public void SetUpgradeCost(int cost)
    {
        upgradeCost = cost;
        // With the current culture's n0 format, 12500 shows as "$12,500" under English group
        // separators.
        costText.text = cost == -1 ? "maxed" : string.Format("${0:n0}", cost);
    }

    public void SetUpgradeLevel(int level)
    {
        levelText.text = level + "/10";
    }

    public void HidePrice()
    {
        // The Hide trigger fires only when the price is out, so calling this on a row that was
        // never revealed leaves its animator alone.
        if (isShowingPrice)
        {
            purchaseAnimator.SetTrigger("Hide");
            isShowingPrice = false;
        }
    }

    public void OnClickListener()
    {
        if (upgradeCost == -1)
        {
            Deny();
            return;
        }
        else if (!isShowingPrice)
        {
            isShowingPrice = true;
            purchaseAnimator.SetTrigger("Reveal");
        }
        else
        {
            // This is the confirming tap. With too little money the price is hidden again, so the
            // next tap starts over with a reveal.
            if (GameManager.money < upgradeCost)
            {
                HidePrice();
                Deny();
                return;
            }

            purchaseAnimator.SetTrigger("Purchase");
            isShowingPrice = false;
            UpgradeShownBike();
            audio.Play();
        }
        // Only the reveal and purchase branches reach this. Both denial paths return early, and
        // Deny plays the denied sound instead.
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    private void Deny()
    {
        GetComponent<Animator>().SetTrigger("Deny");
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
    }

    private void UpgradeShownBike()
    {
        UpgradeManager upgradeManager = GetComponentInParent<UpgradeManager>();
        BikeSelectionCamera bikeCamera = upgradeManager.bikeCamera;
        // The bike comes from the camera's current targetIndex, so the purchase goes to whichever
        // bike is on show at the time of the tap.
        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        GameManager.BikeData data = info.bikeData;
        GameManager gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // The charge is read from this row's upgradeCost before UpdateUpgradeInformation runs
        // below.
        gameManager.SubtractMoney(upgradeCost);
        switch (part)
        {
            case UpgradePart.ENGINE:
                data.engineUpgradeLevel++;
                break;
            case UpgradePart.BRAKES:
                data.brakesUpgradeLevel++;
                break;
            case UpgradePart.ARMOUR:
                data.armourUpgradeLevel++;
                break;
            case UpgradePart.HANDLING:
                data.handlingUpgradeLevel++;
                break;
        }
        gameManager.SaveBikeData(data);

        bikeCamera.BikeUpgradedWiggle();
        upgradeManager.UpdateUpgradeInformation();

        // This is checked against the data just saved after each purchase, so it sends the event
        // on the purchase that brings the last part to level 10.
        if (data.engineUpgradeLevel == 10 && data.brakesUpgradeLevel == 10 && data.armourUpgradeLevel == 10 && data.handlingUpgradeLevel == 10)
        {
            GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<BikeUpgradedFully>().SendCustomEvent(info.bikeName);
        }
    }
}
