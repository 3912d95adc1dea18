/*
 * Scores a wheelie: riding on the rear wheel with the front wheel clearly raised. Each play frame,
 * IsDoingWheelie tests the pose. Time in the pose builds up in duration. Once it reaches
 * minTimeThreshold, the trick is queued once and points accrue every frame. Any frame out of the
 * pose resets duration and tells trickHandler the wheelie ended.
 */
using UnityEngine;

public class WheelieTrickHandler : MonoBehaviour {

	public float minDistanceThreshold;
	public float groundedWheelMinDistance;
	public float minTimeThreshold;
	public float minSpeedThreshold;
	public int pointsPerSecond;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	public bool showDebugRays;
	private float pointAccumulator;
	private float duration;
	[HideInInspector]
	public bool wheelieInitiated;

	private CircleCollider2D frontWheel;
	private CircleCollider2D rearWheel;
	private Rigidbody2D bikeEngine;
	private PolygonCollider2D[] bikeParts;

	void Start () {
		frontWheel = GameObject.FindGameObjectWithTag ("FrontWheel").GetComponent<CircleCollider2D>();
		rearWheel = GameObject.FindGameObjectWithTag ("RearWheel").GetComponent<CircleCollider2D>();
		bikeEngine = GameObject.FindGameObjectWithTag("BikeEngine").GetComponent<Rigidbody2D>();
		bikeParts = GameObject.FindGameObjectWithTag ("Bike").GetComponentsInChildren<PolygonCollider2D>();
	}

	// Update is called once per frame
	void Update () {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			// A run that has ended stops the wheelie, so the wheelie goal stops counting.
			if (GameStateManager.gameState != GameStateManager.GameState.PAUSE) {
				wheelieInitiated = false;
			}
			return;
		}
		if (IsDoingWheelie ()) {
			// Example: with minTimeThreshold 0.5 at 60 frames per second, the trick is queued
			// after about 30 consecutive wheelie frames.
			duration += Time.deltaTime;
			if (duration >= minTimeThreshold) {
				if (!wheelieInitiated) {
					trickHandler.AddToQueue ("Wheelie!", TrickEventHandler.TrickType.WHEELIE);
					wheelieInitiated = true;
				}
				AccumulatePoints ();
			}
		} else {
			duration = 0f;
			// Called on every non-wheelie frame; it only clears the handler's ongoing flag, so
			// repeats do nothing more.
			trickHandler.WheelieEnded ();
			wheelieInitiated = false;
		}
	}

	private void AccumulatePoints()
	{
		// Fractions of a point carry over to the next frame, so a low rate still pays in full.
		pointAccumulator += pointsPerSecond * Time.deltaTime;
		int pointsThisFrame = (int)pointAccumulator;
		pointAccumulator -= pointsThisFrame;
		moneyScore.AddPoints (pointsThisFrame);
	}

	private bool IsDoingWheelie() {
		// The rear wheel counts as grounded if this short ray hits or the wheel is in contact.
		float groundedLength = rearWheel.radius + groundedWheelMinDistance;
		Vector2 groundOrigin = rearWheel.gameObject.transform.position;
		RaycastHit2D groundHit = Physics2D.Raycast (groundOrigin, Vector2.down, groundedLength, obstaclesMask);
		if (showDebugRays) {
			Debug.DrawRay (groundOrigin, Vector3.down * groundedLength, Color.red);
		}
		
		bool wheelTouchingGround = Physics2D.IsTouchingLayers (rearWheel, obstaclesMask);

		bool carTouchGround = false;
		// Any bike body collider on the ground rules the wheelie out, as in a crash.
		foreach (PolygonCollider2D part in bikeParts) {
			if (Physics2D.IsTouchingLayers (part, obstaclesMask)) {
				carTouchGround = true;
				break;
			}
		}
		// The front-wheel ray length is the rear wheel's radius plus minDistanceThreshold; a miss
		// means the front wheel is raised.
		float distance = rearWheel.radius + minDistanceThreshold;
		Vector2 origin = frontWheel.gameObject.transform.position;
		if (showDebugRays) {
			Debug.DrawRay (origin, Vector3.down * distance, Color.red);
		}
		

		// only the rear wheel is touching the floor
		if (!Physics2D.IsTouchingLayers (frontWheel, obstaclesMask) && (groundHit || wheelTouchingGround)) {
			if (GameStateManager.gameState == GameStateManager.GameState.PLAY && !carTouchGround) {
				RaycastHit2D hit = Physics2D.Raycast (origin, Vector2.down, distance, obstaclesMask);
				if (!hit) {
					// Only horizontal speed counts, in either direction, so balancing on the rear
					// wheel while stopped earns nothing.
					float xSpeed = Mathf.Abs(bikeEngine.velocity.x);
					if (xSpeed > minSpeedThreshold) {
						return true;
					}
				}
			}
		}
		return false;
	}
}
