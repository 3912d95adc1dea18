/*
 * Sets engine sound pitch from how fast the rear wheel turns. The wheel's joint speed is smoothed
 * and divided by the controller's motor speed, and that fraction maps linearly between minPitch
 * and maxPitch. Update plays the sound only in PLAY while the rear joint exists and stops it
 * otherwise.
 */
using UnityEngine;

public class BikeSoundManager : MonoBehaviour 
{
	public float minPitch;
	public float maxPitch;
	public float smoothTime;
	private float gearSwitchPitchDropTo;
	private float maxSpeed;
	private float numberOfGears;
	
	public AudioSource engineSound;
	public AudioSource engineRevSound;

	public WheelJoint2D rearWheelJoint;
	public BikeController controller;

	private float currentSpeedRef;
	private float speed;

	private void Start()
	{
		// The controller's speed is read once here as the reference for full pitch.
		maxSpeed = controller.speed;
	}

	private void Update()
	{
		if(GameStateManager.gameState != GameStateManager.GameState.PLAY && engineSound.isPlaying == true)
		{
			engineSound.Stop();
		}

		if(GameStateManager.gameState == GameStateManager.GameState.PLAY)
		{
			UpdateSingleGear();
		}

		if(GameStateManager.gameState == GameStateManager.GameState.PLAY && engineSound.isPlaying == false && rearWheelJoint != null)
		{
			engineSound.Play();
		}
	}

	private void UpdateSingleGear()
	{
		if(rearWheelJoint == null)
		{
			if(engineSound.isPlaying == false)
			{
				return;
			}
			engineSound.Stop();
			return;
		}

		// leave a slight delay on speed change, making the pitch change more smooth
		speed = Mathf.SmoothDamp(speed, -rearWheelJoint.jointSpeed, ref currentSpeedRef, smoothTime); 
		
		float unitRange = speed / maxSpeed;
		float pitchRange = maxPitch - minPitch;
		
		// E.g. min 1, max 2, smoothed speed 500 and maxSpeed 1000 give 1 + 0.5 × 1 = 1.5;
		// reversing gives a negative fraction and a pitch below minPitch.
		float calculatedPitch = minPitch + unitRange * pitchRange;
		engineSound.pitch = calculatedPitch;
	}
}
