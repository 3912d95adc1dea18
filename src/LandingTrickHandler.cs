/*
 * Awards perfectLandingPoints when the bike comes down on both wheels at once. Each play frame,
 * wheel rays and touch tests classify the bike as airborne, on one wheel, or on both. Only an
 * airborne-to-both-wheels change scores. The first such landing, the touchdown after spawning, is
 * skipped.
 */
using UnityEngine;

public class LandingTrickHandler : MonoBehaviour {

	public int perfectLandingPoints;
	public float groundRaycastLength;
	public LayerMask obstaclesMask;
	public MoneyScore moneyScore;
	public TrickEventHandler trickHandler;
	public bool drawDebugRays;
	[HideInInspector]
	public int landingCount;
	private bool landedFromStart;

	/// <summary>
	/// isPerfectLanding is set once the bike is on one or both wheels, so no further landing is
	/// scored until it is airborne again.
	/// </summary>
	HoverStates hoverStates;
	struct HoverStates {
		public bool isGrounded;
		public bool isPerfectLanding;
	}

	private CircleCollider2D frontWheel;
	private CircleCollider2D rearWheel;

	void Start () {
		frontWheel = GameObject.FindGameObjectWithTag ("FrontWheel").GetComponent<CircleCollider2D>();
		rearWheel = GameObject.FindGameObjectWithTag ("RearWheel").GetComponent<CircleCollider2D>();
	}

	void Update () {
		if (GameStateManager.gameState != GameStateManager.GameState.PLAY) {
			return;
		}
		CheckLanding ();
	}

	private void CheckLanding()
	{
		Vector2 origin = frontWheel.transform.position;
		float length = frontWheel.radius + groundRaycastLength;
		bool frontHit = Physics2D.Raycast (origin, Vector2.down, length, obstaclesMask);

		Vector2 origin2 = rearWheel.transform.position;
		float length2 = rearWheel.radius + groundRaycastLength;
		bool rearHit = Physics2D.Raycast (origin2, Vector2.down, length2, obstaclesMask);

		if (drawDebugRays) {
			Debug.DrawRay (origin, Vector2.down * length, Color.red);
			Debug.DrawRay (origin2, Vector2.down * length2, Color.red);
		}
			
		// Touch tests require real contact, whereas the rays also accept ground within
		// groundRaycastLength.
		bool frontTouch = Physics2D.IsTouchingLayers(frontWheel, obstaclesMask);
		bool rearTouch = Physics2D.IsTouchingLayers(rearWheel, obstaclesMask);

		if (!frontHit && !rearHit) {
			hoverStates.isGrounded = false;
			hoverStates.isPerfectLanding = false;
		} else if(rearHit && rearTouch && !frontHit || frontHit && frontTouch && !rearHit) {
			hoverStates.isGrounded = false;
			hoverStates.isPerfectLanding = true;
		} else if ((frontTouch || rearTouch) && frontHit && rearHit && !hoverStates.isPerfectLanding) {
			PerfectLanding ();
			hoverStates.isPerfectLanding = true;
			hoverStates.isGrounded = true;
		} else if (frontHit && rearHit) {
			hoverStates.isGrounded = true;
		}
			
	}

	private void PerfectLanding()
	{
		// The first qualifying landing only sets this flag.
		if (!landedFromStart) {
			landedFromStart = true;
		} else {
			trickHandler.AddToQueue ("Perfect Landing!", TrickEventHandler.TrickType.PERFECT_LANDING);
			moneyScore.AddPoints (perfectLandingPoints);
			landingCount++;
		}
	}

}
