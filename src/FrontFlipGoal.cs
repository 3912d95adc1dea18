/*
 * Mirrors the front-flip count from the FrontFlipTrickHandler on the TrickManager-tagged object
 * into a countdown widget. InitializeGoal must set the target first. Once the local count equals
 * it, the widget plays its parent's sound, shows DONE and marks ffComplete on Goals, after which
 * Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrontFlipGoal : MonoBehaviour {

	public Sprite completedBackground;
	
	private int goal;
	private int flipsPerformed;
	private bool isCompleted;
	private FrontFlipTrickHandler trickHandler;
	
	// Use this for initialization
	void Start () {
		trickHandler = GameObject.FindGameObjectWithTag("TrickManager").GetComponent<FrontFlipTrickHandler>();
	}
	
	// Update is called once per frame
	void Update () {
		// The local counter advances by at most one per frame, so it trails the handler until it
		// has caught up.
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
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().ffComplete = true;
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
		// With a goal of 3 and one flip counted, the label reads "x2".
		int remaining = goal - flipsPerformed;
		GetComponentInChildren<Text>().text = string.Format("x{0:n0}", remaining);
	}
}
