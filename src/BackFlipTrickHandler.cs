/*
 * Detects a full counterclockwise turn of the bike engine and pays pointsPerFlip for it. The
 * engine's z angle is watched for passing 90, 180 and 270 degrees in order. A flip counts once z
 * then exceeds angleThreshold. Each flip is queued on trickHandler and counted in flipsPerformed.
 */
using UnityEngine;

public class BackFlipTrickHandler : MonoBehaviour {

	[Range(0, 359)]
	public int angleThreshold;
	public int pointsPerFlip;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	Transform target;
	/// <summary>
	/// The three flags record progress through the quadrants and are cleared whenever z drops below
	/// 90.
	/// </summary>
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

		// The check runs before the flags are set, so completion comes on a later frame. Example
		// with threshold 320: z 45 resets, 120 sets passed90, 200 sets passed180, 280 sets
		// passed270, and 330 completes the flip.
		if (z > angleThreshold && passed90 && passed180 && passed270) {
			CompletedRotation ();
			passed90 = false;
			passed180 = false;
			passed270 = false;
		}
		// A wrap past 360 to a small angle, or turning back, restarts the sequence.
		if (z < 90) {
			passed90 = false;
			passed180 = false;
			passed270 = false;
		}
		if (z >= 90 && z < 180) {
			passed90 = true;
		}
		if (z >= 180 && passed90) {
			passed180 = true;
		}
		if (z >= 270 && passed90 && passed180) {
			passed270 = true;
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
		trickHandler.AddToQueue ("Back Flip", TrickEventHandler.TrickType.BACK_FLIP);	
		flipsPerformed++;
	}
}
