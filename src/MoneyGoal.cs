/*
 * Tracks the cash objective by comparing moneyScore.pointsEarned with the target each frame. The
 * label shows the amount still needed and is only rewritten when the score changes. Once the score
 * reaches the target, the widget pops, shows EARNED and sets cashComplete on Goals. Until
 * InitializeGoal runs the target is 0, so an active widget completes on its first Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyGoal : MonoBehaviour {

	public Sprite completedBackground;
	public MoneyScore moneyScore;

	private int goal;
	private int earned;
	private bool isCompleted;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCompleted)
		{
			if (moneyScore.pointsEarned < goal)
			{
				if (moneyScore.pointsEarned != earned)
				{
					earned = moneyScore.pointsEarned;
					GetComponentInChildren<Text>().text = string.Format("{0:n0}", goal - earned);
				}
				else
				{
					//wait
				}
			}
			else
			{
				GetComponentInParent<AudioSource>().Play();
				GetComponent<Animator>().SetTrigger("Pop");
				GetComponent<Image>().sprite = completedBackground;
				GetComponentInChildren<Text>().text = "EARNED";
				isCompleted = true;
                GameObject.FindGameObjectWithTag("Goals").GetComponent<Goals>().cashComplete = true;
			}
		}
	}
	
	public void InitializeGoal(int amount)
	{
		goal = amount;
		GetComponentInChildren<Text>().text = string.Format("{0:n0}", amount);
	}
	
	public void OnClickListener()
	{
	}
}
