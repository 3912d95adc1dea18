/*
 * Runs the buy button for a locked bike. A tap first checks that the player can afford the
 * currently viewed bike; if not, it plays a deny animation and opens the cash shop. If the player
 * can afford it, the tap reveals a confirmation prompt, and the prompt's state is tracked so it is
 * revealed or hidden only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBikeCost : MonoBehaviour
{
    public BikeSelectionCamera bikeCamera;
    public Animator confirmAnimator;
    public Shop cashShop;

    private bool isShowingConfirmation;

    public void ClickToRevealConfirmation()
    {
        BikeInformation info = bikeCamera.bikes[bikeCamera.targetIndex].GetComponentInChildren<BikeInformation>();
        // The affordability check runs on every tap, so a player who cannot afford the bike never
        // reaches the confirmation prompt, and the deny path plays no click sound.
        if(GameManager.money < info.bikePrice)
        {
            GetComponent<Animator>().SetTrigger("Deny");
            cashShop.Open();
            return;
        }

        if (!isShowingConfirmation)
        {
            confirmAnimator.SetTrigger("Reveal");
            isShowingConfirmation = true;
        }

        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void ClickToCancelConfirmation()
    {
        if(isShowingConfirmation)
        {
            confirmAnimator.SetTrigger("Hide");
            isShowingConfirmation = false;
        }
    }

    public void PurchaseConfirmed()
    {
        confirmAnimator.SetTrigger("Purchase");
        // The flag is cleared here so that a later tap on another locked bike reveals the prompt
        // again.
        isShowingConfirmation = false;
        GetComponent<AudioSource>().Play();
    }
}
