using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feeds pending points into pointsEarned at pointAddingSpeed per frame, so the count-up speed
/// depends on frame rate.
/// </summary>
public class MoneyScore : MonoBehaviour {

	[Range(1, 100)]
	public int pointAddingSpeed;
	public float minSoundWait;

	[HideInInspector]
	public int pointsEarned;
	private int pendingPoints;
	private Text text;
	private AudioSource audio;
	private float waitAccum;

	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource>();
		text = GetComponentInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		if (pendingPoints > 0)
		{
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			// Steps by at most the points still pending, so pointsEarned ends at the points added.
			int step = Mathf.Min(pointAddingSpeed, pendingPoints);
			pendingPoints -= step;
			pointsEarned += step;
			
			text.text = string.Format("${0:n0}", pointsEarned);
		}
		else if (audio.isPlaying)
		{
			// Keeps the tick sound going for minSoundWait seconds after the last point, then
			// pauses it.
			waitAccum += Time.deltaTime;
			if (waitAccum >= minSoundWait)
			{
				audio.Pause();
				waitAccum = 0;
			}
		}
	}
	
	public void AddPoints(int amount)
	{
		pendingPoints += amount;
	}
}
