/*
 * Runs the slide-up panel that offers the currently viewed bike for sale. After every bike switch
 * it reads that bike's BikeInformation: it shows the panel with the price if the bike is locked
 * and hides it if the bike is unlocked. On a confirmed purchase it unlocks and saves the bike,
 * deducts the price, sends an analytics event and shows a thank-you text. After a delay the panel
 * slides away through the same switch logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyBike : MonoBehaviour
{
    public float confirmationShowDuration;

    public Text confirmPrice;
    public Text bikePurchase;
    public Text bikePrice;

    public UpgradeManager upgradeManager;
    public BikeSelectionCamera bikeCamera;

    private Animator animator;
    /// <summary>
    /// True while the panel is slid up; it keeps SlideUp and SlideDown triggers from firing twice
    /// in a row.
    /// </summary>
    private bool isShowing;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void PurchaseConfirmed()
    {
        StartCoroutine("PurchaseConfirmedCoroutine");
    }

    IEnumerator PurchaseConfirmedCoroutine()
    {
        // Input on the panel is blocked for the whole confirmation delay, so the purchase cannot
        // be pressed again before the panel leaves.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        bikePrice.text = "Have fun!";
        bikePurchase.text = "bike unlocked";

        //unlock bike
        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        info.bikeData.isUnlocked = true;

        //dock price
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SubtractMoney(info.bikePrice);
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SaveBikeData(info.bikeData);
        GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<BikePurchasePerformed>().SendCustomEvent(info.bikeName);
        // When the wait is over, BikeSwitched finds the bike now unlocked while the panel is still
        // showing, and so slides the panel down.
        yield return new WaitForSeconds(confirmationShowDuration);

        upgradeManager.UpdateUpgradeInformation();
        StartCoroutine(BikeSwitched());
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    public void RightButtonPressed()
    {
        StartCoroutine(BikeSwitched());
    }

    public void LeftButtonPressed()
    {
        StartCoroutine(BikeSwitched());
    }

    IEnumerator BikeSwitched()
    {
        // Waits until the end of the frame before reading targetIndex, so that other handlers of
        // the same button press have already run in this frame.
        yield return new WaitForEndOfFrame();
        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        bool isUnlocked = info.bikeData.isUnlocked;
        // Four cases: unlocked and showing slides down. Locked and hidden refreshes the texts and
        // slides up. Locked and showing only refreshes the texts. Unlocked and hidden refreshes
        // the texts without any animation.
        if (isUnlocked && isShowing)
        {
            animator.SetTrigger("SlideDown");
            isShowing = false;
            yield break;
        }

        // The n0 format adds thousands separators and no decimals, so 125000 is shown as $125,000.
        confirmPrice.text = string.Format("${0:n0}", info.bikePrice);
        bikePrice.text = string.Format("${0:n0}", info.bikePrice);
        bikePurchase.text = "Purchase Now";
        if (!isUnlocked && !isShowing)
        {
            animator.SetTrigger("SlideUp");
            isShowing = true;
        }
    }
}
