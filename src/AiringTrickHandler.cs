/*
 * Pays points while both wheels are off the ground. Each play frame, a downward ray from each
 * wheel decides whether the bike is airborne. The first airborne frame queues an airing trick, and
 * every airborne frame adds points to moneyScore. Touching down tells trickHandler that the airing
 * ended. The first touchdown only clears airedFromStart, so the drop at spawn earns nothing.
 */
using UnityEngine;

public class AiringTrickHandler : MonoBehaviour {

	public int pointsPerSecond;
	public float minSeconds;
	public float groundRaycastLength;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	public bool drawDebugRays;
	private bool isAiring;
	private float pointAccumulator;
	private CircleCollider2D frontWheel;
	private CircleCollider2D rearWheel;
	/// <summary>
	/// Starts true so the fall before the first touchdown is not scored; Airing returns early until
	/// EndedAiring clears it.
	/// </summary>
	private bool airedFromStart = true;

	// Use this for initialization
	void Start () {
		frontWheel = GameObject.FindGameObjectWithTag ("FrontWheel").GetComponent<CircleCollider2D>();
		rearWheel = GameObject.FindGameObjectWithTag ("RearWheel").GetComponent<CircleCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}
		CheckLanding ();
	}

	private void CheckLanding()
	{
		Vector2 origin = frontWheel.transform.position;
		// The ray reaches groundRaycastLength past the tyre edge, so ground just below the wheel
		// counts as a hit.
		float length = frontWheel.radius + groundRaycastLength;
		bool frontHit = Physics2D.Raycast (origin, Vector2.down, length, obstaclesMask);

		Vector2 origin2 = rearWheel.transform.position;
		float length2 = rearWheel.radius + groundRaycastLength;
		bool rearHit = Physics2D.Raycast (origin2, Vector2.down, length2, obstaclesMask);

		if (drawDebugRays) {
			Debug.DrawRay (origin, Vector2.down * length, Color.red);
			Debug.DrawRay (origin2, Vector2.down * length2, Color.red);
		}
			

		if (!frontHit && !rearHit) {
			if (GameStateManager.gameState == GameStateManager.GameState.PLAY) {
				Airing ();
			} else {
				EndedAiring ();
			}
		} else if (frontHit || rearHit) {
			EndedAiring ();
		}

	}

	private void Airing() {
		
		if (airedFromStart) {
			return;
		}

		if (!isAiring) {
			trickHandler.AddToQueue ("Airing!", TrickEventHandler.TrickType.AIRING);
			isAiring = true;
		}

		// Fractions of a point carry over to the next frame, so a low rate still pays in full.
		pointAccumulator += pointsPerSecond * Time.deltaTime;
		// Example: 10 points per second at 0.016 s frames adds 0.16 per frame; on the seventh
		// frame the total is 1.12, so 1 point is paid and 0.12 kept.
		int pointsThisFrame = (int)pointAccumulator;
		pointAccumulator -= pointsThisFrame;
		moneyScore.AddPoints (pointsThisFrame);
	}

	private void EndedAiring() {
		if (airedFromStart) {
			airedFromStart = false;
			print ("Skipped airing from start");
			return;
		}
		trickHandler.AiringEnded ();
		isAiring = false;
	}
}
