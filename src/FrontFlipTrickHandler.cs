/*
 * Detects a full clockwise turn of the bike engine and pays pointsPerFlip for it. The engine's z
 * angle must fall through 270, 180 and 90 degrees in order, and then below angleThreshold. Each
 * flip is queued on trickHandler and counted in flipsPerformed.
 */
using UnityEngine;

public class FrontFlipTrickHandler : MonoBehaviour {

	[Range(0, 359)]
	public int angleThreshold;
	public int pointsPerFlip;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	Transform target;
	bool passed90;
	bool passed180;
	bool passed270;
	[HideInInspector]
	public int flipsPerformed;

	void Start () {
		target = GameObject.FindGameObjectWithTag ("BikeEngine").transform;
	}

	// Update is called once per frame
	void Update () {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}
		UpdateRotation ();
	}

	private void UpdateRotation() {
		float z = target.rotation.eulerAngles.z;

		// Example with threshold 30: z 300 clears the flags, 250 sets passed270, 150 sets
		// passed180, 60 sets passed90, and 20 completes the flip.
		if (z < angleThreshold && passed90 && passed180 && passed270) {
			CompletedRotation ();
			passed90 = false;
			passed180 = false;
			passed270 = false;
		}
		if (z <= 90 && passed180 && passed270) {
			passed90 = true;
		}
		// The !passed90 test stops a later pass through this range from being counted out of
		// order.
		if (z <= 180 && z > 90 && passed270 && !passed90) {
			passed180 = true;
		}
		if (z <= 270 && z > 180) {
			passed270 = true;
		}
		// Any angle above 270 restarts the sequence, so turning back undoes progress.
		if (z > 270) {
			passed90 = false;
			passed180 = false;
			passed270 = false;
		}
	}

	private void CompletedRotation()
	{
		if (GameStateManager.gameState == GameStateManager.GameState.PLAY) {
			PerformedFlip ();
		}
	}

	private void PerformedFlip()
	{
		moneyScore.AddPoints (pointsPerFlip);
		trickHandler.AddToQueue ("Front Flip", TrickEventHandler.TrickType.FRONT_FLIP);	
		flipsPerformed++;
	}
}
