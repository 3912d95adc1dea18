/*
 * Holds the rider on the bike and handles crashes. Break forces are set at start, and the rider's
 * AudioSource is handed to every JointBreakDetection below it. BreakBikeConnections runs a crash
 * once, one frame later: it sets GAME_OVER, frees the rider from the bike, loosens the body
 * joints, changes break forces, shows the game-over screen and stops the exhaust.
 */
using UnityEngine;
using System.Collections;

public class Rider : MonoBehaviour 
{
	public int jointBreakForce;
	public int riderCollidedBreaksForce;
	public int bikeCollidedBreaksForce;
	/// <summary>
	/// Fixed joints that attach the rider to the bike; they are destroyed on a crash.
	/// </summary>
	public FixedJoint2D[] bikeConnections;

	private bool connectionsRemoved;

	private void Start()
	{
		if(GameStateManager.gameState == GameStateManager.GameState.PLAY || GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN)
		{
			SetJointBrakeForce(jointBreakForce);
			SetAudioListener();
		}
	}

	private void SetAudioListener()
	{
		AudioSource source = GetComponent<AudioSource>();

		JointBreakDetection[] detectors = GetComponentsInChildren<JointBreakDetection>();

		foreach(JointBreakDetection detector in detectors)
		{
			detector.source = source;
		}
	}

	public void SetJointBrakeForce(float force)
	{
		Joint2D[] joints = GetComponentsInChildren<Joint2D>();
		
		foreach(Joint2D joint in joints)
		{
			// Joints whose breakTorque is exactly 100000 keep their own break force.
			if(joint.breakTorque != 100000)
			{
				joint.breakForce = force;
			}
		}
	}

	public void BreakBikeConnections()
	{
		// The guard makes repeated calls from several detectors start only one coroutine.
		if(connectionsRemoved == false)
		{
			connectionsRemoved = true;

			StartCoroutine(BreakConnections());
		}
	}

	private IEnumerator BreakConnections()
	{
		// Waiting until the frame ends lets a win or game over set earlier in the same frame be
		// seen below, so a crash at the finish does not replace a win.
		yield return new WaitForEndOfFrame();

		if(GameStateManager.gameState == GameStateManager.GameState.GAME_WON)
		{
			print ("Breaking connections: already gameover");
			yield break;
		}
		else if(GameStateManager.gameState == GameStateManager.GameState.GAME_OVER)
		{
			print ("Breaking connections: already gameover");
			yield break;
		}

		GameStateManager.gameState = GameStateManager.GameState.GAME_OVER;

		//Destroy all riders body to bike fixed joint connections
		foreach(FixedJoint2D joint in bikeConnections)
		{
			Destroy(joint);
		}
		
		// soften the break joint connections
		FixedJoint2D[] joints = GetComponentsInChildren<FixedJoint2D>();

		foreach(FixedJoint2D j in joints)
		{
			// Low frequency makes the remaining fixed joints springy, so the body goes loose.
			j.frequency = 0.01f;
		}
		
		//Increase stuns on bike
		GameObject.FindGameObjectWithTag("Bike").GetComponent<BikeController>().SetJointBreakForce(bikeCollidedBreaksForce);
		GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().SetJointBrakeForce(riderCollidedBreaksForce);
		connectionsRemoved = true;

		GameObject.FindGameObjectWithTag("GameOver").GetComponent<GameOver>().RevealGameOverScreen();

		GameObject.FindGameObjectWithTag("Exhaust").GetComponent<ParticleSystem>().Stop();
	}
}
