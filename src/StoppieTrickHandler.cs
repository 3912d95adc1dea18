/*
 * Scores a stoppie: riding on the front wheel with the rear wheel clearly raised. Each play frame,
 * IsDoingStoppie tests the pose. Time in the pose builds up in duration. Once it reaches
 * minTimeThreshold, the trick is queued once and points accrue every frame. Any frame out of the
 * pose resets duration and tells trickHandler the stoppie ended.
 */
using UnityEngine;

public class StoppieTrickHandler : MonoBehaviour {

	public float minDistanceThreshold;
	public float groundedWheelMinDistance;
	public float minTimeThreshold;
	public float minSpeedThreshold;
	public int pointsPerSecond;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	public bool showDebugRays;
	private float duration;
	private float pointAccumulator;
	[HideInInspector]
	public bool stoppieInitiated;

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
			// A run that has ended stops the stoppie, so the stoppie goal stops counting.
			if (GameStateManager.gameState != GameStateManager.GameState.PAUSE) {
				stoppieInitiated = false;
			}
			return;
		}
		if (IsDoingStoppie ()) {
			// Example: with minTimeThreshold 0.5 at 60 frames per second, the trick is queued
			// after about 30 consecutive stoppie frames.
			duration += Time.deltaTime;
			if (duration >= minTimeThreshold) {
				if (!stoppieInitiated) {
					trickHandler.AddToQueue ("Stoppie!", TrickEventHandler.TrickType.STOPPIE);
					stoppieInitiated = true;
				}
				AccumulatePoints ();
			}
		} else {
			duration = 0f;
			// Called on every non-stoppie frame; it only clears the handler's ongoing flag, so
			// repeats do nothing more.
			trickHandler.StoppieEnded ();
			stoppieInitiated = false;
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

	private bool IsDoingStoppie() {
		// The front wheel counts as grounded if this short ray hits or the wheel is in contact.
		float groundedLength = frontWheel.radius + groundedWheelMinDistance;
		Vector2 groundOrigin = frontWheel.gameObject.transform.position;
		RaycastHit2D groundHit = Physics2D.Raycast (groundOrigin, Vector2.down, groundedLength, obstaclesMask);
		if (showDebugRays) {
			Debug.DrawRay (groundOrigin, Vector3.down * groundedLength, Color.red);
		}

		bool wheelTouchingGround = Physics2D.IsTouchingLayers (frontWheel, obstaclesMask);

		bool carTouchGround = false;
		// Any bike body collider on the ground rules the stoppie out, as in a crash.
		foreach (PolygonCollider2D part in bikeParts) {
			if (Physics2D.IsTouchingLayers (part, obstaclesMask)) {
				carTouchGround = true;
				break;
			}
		}
		// The rear wheel is raised only if a ray of its radius plus minDistanceThreshold finds no
		// ground.
		float distance = rearWheel.radius + minDistanceThreshold;
		Vector2 origin = rearWheel.gameObject.transform.position;
		if (showDebugRays) {
			Debug.DrawRay (origin, Vector3.down * distance, Color.red);
		}
		
		// only the front wheel is touching the floor
		if (!Physics2D.IsTouchingLayers (rearWheel, obstaclesMask) && (groundHit || wheelTouchingGround)) {
			if (GameStateManager.gameState == GameStateManager.GameState.PLAY && !carTouchGround) {
				RaycastHit2D hit = Physics2D.Raycast (origin, Vector2.down, distance, obstaclesMask);
				if (!hit) {
					// Only horizontal speed counts, in either direction, so a slow or stopped bike
					// balancing on the front wheel earns nothing.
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
