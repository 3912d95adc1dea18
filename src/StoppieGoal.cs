/*
 * Counts down the stoppie objective while the StoppieTrickHandler on the TrickManager-tagged
 * object reports stoppieInitiated. remainingDuration is only set by InitializeGoal, so time from
 * separate stoppies adds up toward the target. When it reaches zero, the widget pops, shows DONE
 * and sets stoppieComplete on Goals.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoppieGoal : MonoBehaviour {

	public Sprite completedBackground;

	private float goal;
	private float remainingDuration;
	private bool isCompleted;
	private StoppieTrickHandler trickHandler;
	
	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<StoppieTrickHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCompleted && trickHandler.stoppieInitiated)
		{
			remainingDuration -= Time.deltaTime;
			if (remainingDuration > 0)
			{
				SetText(remainingDuration);
			}
			else
			{
				GetComponentInParent<AudioSource>().Play();
				GetComponent<Animator>().SetTrigger("Pop");
				GetComponent<Image>().sprite = completedBackground;
				GetComponentInChildren<Text>().text = "DONE";
				isCompleted = true;
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().stoppieComplete = true;
			}
		}
	}
	
	public void InitializeGoal(float amount)
	{
		goal = amount;
		remainingDuration = amount;
		SetText(amount);
	}
	
	private void SetText(float value)
	{
		// Shows tenths: 2.36 becomes 24 and then "2.4". The n0 specifier has no effect on a string
		// argument, so the label reads "2.4S".
		string roundVal = Mathf.Round( (value * 10) ).ToString();
		string wholeNumbers = roundVal.Substring(0, roundVal.Length - 1);
		wholeNumbers = wholeNumbers.Equals(string.Empty) ? "0" : wholeNumbers;
		roundVal = wholeNumbers + "." + roundVal[roundVal.Length-1];
		GetComponentInChildren<Text>().text = string.Format("{0:n0}S", roundVal);
	}
}
