/*
 * Animates the money display by counting its number toward GameManager.money over about
 * pointsCountDuration seconds, with an optional sound played while it runs. The number is kept in
 * totalPoints, which starts at zero. CountUp adds to it and CountDown subtracts from it, and both
 * stop at GameManager.money so the display never passes the real balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cash : MonoBehaviour
{
    public Text moneyText;
    public float pointsCountDuration;

    /// <summary>
    /// The value currently displayed. It persists between count runs.
    /// </summary>
    private int totalPoints;

    void Start()
    {
        CountUpMoney(GameManager.money);
    }

    IEnumerator CountUp(int amount)
    {
        // The count-up sound is skipped straight after loading and when the player has no money.
        if(!GameManager.isJustLoaded && GetComponent<AudioSource>() && GameManager.money > 0)
        {
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForEndOfFrame();

        moneyText.text = string.Format("+ $0");

        // Sets the speed in points per second. With amount 1000 and duration 2, the speed is 500
        // per second; at a deltaTime of 0.02 each step adds 10, so the count takes about 100
        // steps. A step always moves at least 1 point, so small amounts still finish.
        float pointDudctionSpeed = amount / pointsCountDuration;
        // An amount of zero or less skips the loop, and the display stays at "+ $0".
        while (amount > 0)
        {
            int pointsToDeduct = Mathf.Max(1, Mathf.RoundToInt(pointDudctionSpeed * Time.deltaTime));
            totalPoints += pointsToDeduct;
            amount -= pointsToDeduct;

            if (totalPoints > GameManager.money)
            {
                totalPoints = GameManager.money;
                moneyText.text = string.Format("+ ${0:n0}", totalPoints);
            }
            else
            {
                moneyText.text = string.Format("+ ${0:n0}", totalPoints);
            }

            yield return new WaitForFixedUpdate();
        }

        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    IEnumerator CountDown(int amount)
    {
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForEndOfFrame();

        float pointDudctionSpeed = amount / pointsCountDuration;
        while (amount > 0)
        {
            int pointsToDeduct = Mathf.Max(1, Mathf.RoundToInt(pointDudctionSpeed * Time.deltaTime));
            totalPoints -= pointsToDeduct;
            amount -= pointsToDeduct;

            // The count cannot drop below the current balance, so GameManager.money must already
            // hold the new, lower value when CountDownMoney is called.
            if(totalPoints < GameManager.money)
            {
                totalPoints = GameManager.money;
                moneyText.text = string.Format("+ ${0:n0}", totalPoints);
            }
            else
            {
                moneyText.text = string.Format("+ ${0:n0}", totalPoints);
            }

            yield return new WaitForFixedUpdate();
        }

        // After the loop the display is set to the exact balance, so rounding in the steps leaves
        // no error.
        totalPoints = GameManager.money;
        moneyText.text = string.Format("+ ${0:n0}", totalPoints);

        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    public void CountDownMoney(int amount)
    {
        StartCoroutine(CountDown(amount));
    }

    public void CountUpMoney(int amount)
    {
        StartCoroutine(CountUp(amount));
    }
}
