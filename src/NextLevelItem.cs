/*
 * Runs the tile for buying the next level with a two-tap flow. The first tap reveals the price
 * prompt and the second tap buys the level, provided the player has enough money. When every
 * created level is already unlocked, any tap only plays the deny feedback.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelItem : MonoBehaviour
{
    public int unlockLevelCost;
    public Text unlockCostText;
    public GameObject comingSoon;
    public GameObject nextLevel;

    public Animator purchaseAnimator;

    [HideInInspector]
    public bool isShowingPurchase;

    private void Start()
    {
        unlockCostText.text = string.Format("${0:n0}",unlockLevelCost);
    }

    public void OnClickListener()
    {
        if(GameManager.levelsUnlocked == GameManager.PLAY_SCENES_CREATED)
        {
            GetComponent<Animator>().SetTrigger("Deny");
            GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
            return;
        }
        else if(!isShowingPurchase)
        {
            isShowingPurchase = true;
            purchaseAnimator.SetTrigger("Reveal");
        }
        else
        {
            // The money is checked only on the confirming tap, so a player can open the prompt
            // before finding out they cannot afford it. A failed check also closes the prompt.
            if (GameManager.money < unlockLevelCost)
            {
                HidePurchaseConfirmation();
                GetComponent<Animator>().SetTrigger("Deny");
                GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayDeniedButtonClick();
                return;
            }

            purchaseAnimator.SetTrigger("Purchase");
            isShowingPurchase = false;

            // The level is added before the cost is subtracted; both happen on this same tap.
            GetComponentInParent<LevelListManager>().AddNextLevel();
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().SubtractMoney(unlockLevelCost);
            GameObject.FindGameObjectWithTag("UnityAnalytics").GetComponent<UnlockNextLevelPurchasePerformed>().SendCustomEvent();
        }
        // Reached after a reveal or a purchase. Deny paths return earlier and play the denied
        // sound instead.
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
    }

    public void HidePurchaseConfirmation()
    {
        if (isShowingPurchase)
        {
            purchaseAnimator.SetTrigger("Hide");
            isShowingPurchase = false;
        }
    }
}
