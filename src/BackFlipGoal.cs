/*
 * Keeps a back-flip objective widget in step with the flip count exposed by the
 * BackFlipTrickHandler on the TrickManager-tagged object. InitializeGoal sets the target and the
 * label. Update then shows the flips left, and at the target it shows DONE, swaps to
 * completedBackground and sets bfComplete on Goals.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackFlipGoal : MonoBehaviour {

	public Sprite completedBackground;

	private int goal;
	private int flipsPerformed;
	private bool isCompleted;
	private BackFlipTrickHandler trickHandler;
	
	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<BackFlipTrickHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		// Catches up by one flip per frame, so three new flips take three frames, each with its
		// own Pop.
		if (!isCompleted && trickHandler.flipsPerformed > flipsPerformed)
		{
			flipsPerformed++;
			if (flipsPerformed < goal)
			{
				GetComponent<Animator>().SetTrigger("Pop");
				SetText();
			}
			else if (flipsPerformed == goal)
			{
				GetComponentInParent<AudioSource>().Play();
				GetComponent<Animator>().SetTrigger("Pop");
				GetComponent<Image>().sprite = completedBackground;
				GetComponentInChildren<Text>().text = "DONE";
				isCompleted = true;
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().bfComplete = true;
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
		int remaining = goal - flipsPerformed;
		GetComponentInChildren<Text>().text = string.Format("x{0:n0}", remaining);
	}
}
