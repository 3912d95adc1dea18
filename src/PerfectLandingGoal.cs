/*
 * Follows landingCount on the LandingTrickHandler of the TrickManager-tagged object and shows how
 * many perfect landings are still needed. InitializeGoal sets the target. Update counts one
 * landing per frame, and at the target it swaps to completedBackground, shows DONE and sets
 * plComplete on Goals.
 */
using UnityEngine;
using UnityEngine.UI;

public class PerfectLandingGoal : MonoBehaviour {

	public Sprite completedBackground;

	private int goal;
	private int landingsPerformed;
	private bool isCompleted;
	private LandingTrickHandler trickHandler;
	
	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<LandingTrickHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCompleted && trickHandler.landingCount > landingsPerformed)
		{
			landingsPerformed++;
			if (landingsPerformed < goal)
			{
				GetComponent<Animator>().SetTrigger("Pop");
				SetText();
			}
			else if (landingsPerformed == goal)
			{
				GetComponent<Animator>().SetTrigger("Pop");
				GetComponentInParent<AudioSource>().Play();
				GetComponent<Image>().sprite = completedBackground;
				GetComponentInChildren<Text>().text = "DONE";
				isCompleted = true;
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().plComplete = true;
			}
		}
	}
	
	public void InitializeGoal(int amount)
	{
		goal = amount;
		SetText();
	}
	
	private void SetText()
	{
		// A goal of 3 after one landing shows "x2".
		int remaining = goal - landingsPerformed;
		GetComponentInChildren<Text>().text = "x" + remaining;
	}
}
