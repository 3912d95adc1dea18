/*
 * Animates a dollar label from the points value read in Start up to moneyScore.pointsEarned, over
 * about pointsCountDuration seconds. It takes one step per fixed update. StartCounting launches
 * the coroutine, and StopCounting ends its loop early, after which the label shows the full total.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoneyCounter : MonoBehaviour {

	public float pointsCountDuration;
	public MoneyScore moneyScore;

	private int pointsEarned;
	private float points;
	private bool isPointsSet;
	private bool shouldCount;

	// Use this for initialization
	void Start () {
		points = moneyScore.pointsEarned;
	}
	
	private IEnumerator UpdatePoints()
    {
        if (moneyScore.pointsEarned > 0)
        {
            GetComponent<AudioSource>().Play();
        }
        yield return new WaitForEndOfFrame();
		while (shouldCount)
		{			
			pointsEarned = moneyScore.pointsEarned;
			
			// Speed is total over duration: 500 points over 2 seconds gives 250 per second, or 5
			// per step at a fixed step of 0.02.
			float pointAddingSpeed = pointsEarned / pointsCountDuration;
			if (points + (pointAddingSpeed * Time.fixedDeltaTime) < pointsEarned)
			{
				if (!GetComponent<AudioSource>().isPlaying)
				{
					GetComponent<AudioSource>().Play();
				}
                points += (pointAddingSpeed * Time.fixedDeltaTime);
			}
			else
			{
				points = pointsEarned;
				GetComponent<AudioSource>().Stop();
				shouldCount = false;
			}
			
            GetComponent<Text>().text = string.Format("${0:n0}", (int)points);
			
			yield return new WaitForFixedUpdate();
		}
		GetComponent<Text>().text = string.Format("${0:n0}", pointsEarned);
	}
	
	public void StartCounting()
	{
		shouldCount = true;
		StartCoroutine(UpdatePoints());
	}
	
	public void StopCounting()
	{
		shouldCount = false;
	}
}
