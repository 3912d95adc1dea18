/*
 * Counts down the wheelie objective in each frame where the WheelieTrickHandler on the
 * TrickManager-tagged object reports wheelieInitiated. remainingDuration is reset only by
 * InitializeGoal, so several short wheelies add up to the target. At zero or below, the widget
 * plays its parent's sound, shows DONE and sets wheelieComplete on Goals.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelieGoal : MonoBehaviour {

	public Sprite completedBackground;

	private float goal;
	private float remainingDuration;
	private bool isCompleted;
	private WheelieTrickHandler trickHandler;
	
	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<WheelieTrickHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCompleted && trickHandler.wheelieInitiated)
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
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().wheelieComplete = true;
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
		// With 0.04 seconds left, rounding gives "0", the empty whole part becomes "0" and the
		// label reads "0.0S"; 3.0 gives "3.0S".
		string roundVal = Mathf.Round( (value * 10) ).ToString();
		string wholeNumbers = roundVal.Substring(0, roundVal.Length - 1);
		wholeNumbers = wholeNumbers.Equals(string.Empty) ? "0" : wholeNumbers;
		roundVal = wholeNumbers + "." + roundVal[roundVal.Length-1];
		GetComponentInChildren<Text>().text = string.Format("{0:n0}S", roundVal);
	}
}
