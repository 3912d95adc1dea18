/*
 * Shows queued trick names one at a time in an animated label with a sound. Trick handlers enqueue
 * through AddToQueue. Update starts a display coroutine whenever nothing is showing. A label stays
 * up for showDuration, and shortens when more tricks wait. Wheelie, stoppie and airing labels stay
 * up while the bike still performs the trick and nothing else is queued. The handlers end that
 * wait through WheelieEnded, StoppieEnded and AiringEnded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrickEventHandler : MonoBehaviour {

	public struct Trick {
		public string name;
		public TrickType type;
		public Trick (string text, TrickType trickType) {
			name = text;
			type = trickType;
		}
	}

	public enum TrickType {
		WHEELIE,
		STOPPIE,
		FRONT_FLIP,
		BACK_FLIP,
		PERFECT_LANDING,
		AIRING,
	}
	public float showDuration;
	[Range(1f, 5f)]
	public float waitingAccumMultiplier;
	/// <summary>
	/// Shared with the single running UpdateTrick; isShowingTrick keeps a second one from starting.
	/// </summary>
	float durationAccumulator;
	bool isShowingTrick;
	/// <summary>
	/// These ongoing flags are set when a continuous trick's label is shown and cleared by the
	/// handlers' end calls or when the label finishes.
	/// </summary>
	private bool isWheelieing;
	private bool isStoppieing;
	private bool isAiring;
	AudioSource audio;
	Animator animator;
	Text text;
	Queue<Trick> queue;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		text = GetComponentInChildren<Text> ();
		queue = new Queue<Trick> ();
		audio = GetComponent<AudioSource> ();
	}
		
	// Update is called once per frame
	void Update () {
		if (queue.Count > 0 && !isShowingTrick) {
			Trick trick = queue.Dequeue ();
			StartCoroutine (UpdateTrick (trick));
		}
	}
		
	IEnumerator UpdateTrick(Trick trick) {
		isShowingTrick = true;
		if (trick.type == TrickType.WHEELIE) {
			isWheelieing = true;
		}
		if (trick.type == TrickType.STOPPIE) {
			isStoppieing = true;
		}
		if (trick.type == TrickType.AIRING) {
			isAiring = true;
		}
		text.text = trick.name;
		animator.SetBool ("Showing", true);
		PlaySound ();
		// The loop continues while the timer is under showDuration, or while a continuous trick is
		// still being performed with an empty queue.
		while (IsTimeUpOrOtherTricksInQueue(trick)) {
			if (queue.Count > 0) {
				durationAccumulator += Time.deltaTime * waitingAccumMultiplier;
			} else {
				durationAccumulator += Time.deltaTime;
			}
			// Yields once per frame, so the timer advances by frame time.
			yield return new WaitForEndOfFrame ();
		}
		animator.SetBool ("Showing", false);
		// Waits for the hide animation to reach the "Wait" state on layer 0 before the next label
		// may start.
		while (!animator.GetCurrentAnimatorStateInfo (0).IsName ("Wait")) {
			yield return new WaitForEndOfFrame ();
		}
		// Contains uses field-wise struct equality, so it matches a queued trick with the same
		// name and type; queued tricks of that type are then dropped so the same label is not
		// shown again at once.
		if (queue.Contains (trick)) {
			if (trick.type != TrickType.WHEELIE 
				|| trick.type != TrickType.STOPPIE 
				|| trick.type == TrickType.AIRING) {
				RemoveSimilarTricksFromQueue (trick);
			}	
		}
		if (trick.type == TrickType.WHEELIE) {
			isWheelieing = false;
		} if (trick.type == TrickType.STOPPIE) {
			isStoppieing = false;
		}
		if (trick.type == TrickType.AIRING) {
			isAiring = false;
		}

		isShowingTrick = false;
		// Reset here so the next label starts its timer at zero.
		durationAccumulator = 0f;
	}

	private void PlaySound() {
		// A slight random pitch keeps repeated trick sounds from sounding identical.
		audio.pitch = Random.Range(0.95f, 1.05f);
		audio.Play ();
	}

	private bool IsTimeUpOrOtherTricksInQueue(Trick trick) {
		bool underDuration = durationAccumulator < showDuration;
		// wheelie, stoppie or airing trick that is still being performed
		bool showingAndWaitingTrick = trick.type == TrickType.WHEELIE ||
		                              trick.type == TrickType.STOPPIE ||
		                              trick.type == TrickType.AIRING;
		bool noTricksLeftInQueue = queue.Count == 0;
		bool bikeIsStillDoingTrick = isWheelieing || isStoppieing || isAiring;
		bool waitWhileWheeliePerforming = showingAndWaitingTrick && noTricksLeftInQueue && bikeIsStillDoingTrick;
		return underDuration || waitWhileWheeliePerforming;
	}

	private void RemoveSimilarTricksFromQueue(Trick trick) {
		List<Trick> tempList = new List<Trick>();
		// Rebuilding through a list keeps the order of the remaining tricks, since Queue cannot
		// remove from the middle.
		tempList.AddRange (queue.ToArray ());
		tempList.RemoveAll (t => t.type == trick.type);
		queue.Clear ();
		foreach (Trick t in tempList) {
			queue.Enqueue (t);
		}
	}
		
	public void AddToQueue(string trick, TrickType type) {
		queue.Enqueue (new Trick (trick, type));
	}

	public void WheelieEnded() {
		isWheelieing = false;
	}

	public void StoppieEnded() {
		isStoppieing = false;
	}

	public void AiringEnded() {
		isAiring = false;
	}
}
