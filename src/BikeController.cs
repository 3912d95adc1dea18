/*
 * Drives the bike's physics from player input. Keys or other callers set flags in
 * MovementDirection, and the Move and Rotate methods swap motors on the rear and front
 * WheelJoint2D at once. FixedUpdate then applies body torque and waits for forward motion to stop
 * before reversing. Speed, torque, brake torque, rotation and break force are filled in by other
 * code before Start builds the motors from them. Outside the PLAY state the bike is held on brakes
 * every physics step.
 */
using UnityEngine;

public class BikeController : MonoBehaviour 
{
	
	// modified by the bike information
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float torque;
	[HideInInspector]
	public float breakTorque;
	[HideInInspector]
	public float bodyRotation;
	[HideInInspector]
	public float jointBreakForce;

	public float rearWheelBrakingLoad;
	public WheelJoint2D rearWheelJoint;
	public WheelJoint2D frontWheelJoint;
	public Rigidbody2D bodyFrame;

	/// <summary>
	/// Input flags plus a resolved direction: 1 forward, -1 backward, 0 stopped.
	/// </summary>
	public struct MovementDirection
	{
		public bool isMovingForward;
		public bool isMovingBackward;
		public bool isRotateClockwise;
		public bool isRotateCounterClockwise;
		public bool isBoosting;

		public int movementDirection;

		/// <summary>
		/// Forward wins when both keys are held. With neither key held the sign of the given
		/// velocity decides, e.g. -0.3 gives -1 and exactly 0 gives 0.
		/// </summary>
		public void UpdateMovementDirection (float targetVelocityX)
		{
			// moving forward
			if(isMovingForward == true && isMovingBackward == false)
			{
				movementDirection = 1;
			}
			// moving backward
			else if (isMovingForward == false && isMovingBackward == true)
			{
				movementDirection = -1;
			}

			// conflicting directions
			else if (isMovingForward == true && isMovingBackward == true)
			{
				movementDirection = 1;
			}

			// no command
			else if (isMovingForward == false && isMovingBackward == false)
			{
				// but still in motion
				if (targetVelocityX > 0)
				{
					movementDirection = 1;
				}
				else if (targetVelocityX == 0)
				{
					movementDirection = 0;
				}
				else if (targetVelocityX < 0)
				{
					movementDirection = -1;
				}
			}
		}
	};

	/// <summary>
	/// Set once the bike breaks; after that every Move and Rotate call returns without effect.
	/// </summary>
	private bool isVehicleBroken;
	private JointMotor2D motorForward;
	private JointMotor2D motorBackward;
	private JointMotor2D motorBreaking;
	private JointMotor2D motorWaiting;
	private Exhaust exhaust;

	[HideInInspector]
	public MovementDirection movementDirection;

	/// <summary>
	/// Only runs setup in PLAY or PLAY_COUNT_DOWN; in other states the motors and exhaust stay
	/// unset.
	/// </summary>
	private void Start()
	{
		if(GameStateManager.gameState == GameStateManager.GameState.PLAY || GameStateManager.gameState == GameStateManager.GameState.PLAY_COUNT_DOWN)
		{
			SetJointBreakForce(jointBreakForce);
			movementDirection = new MovementDirection();
			exhaust = GetComponentInChildren<Exhaust>();
			
			// Motor behavior on wheel joints
			InitializeMotors();
			
			// put the bike in a wait position
			SetWaiting();
		}
	}

	private void InitializeMotors()
	{
		// Forward uses negative motor speed and backward positive, so forward drives the rear
		// wheel with a negative joint speed.
		motorForward = new JointMotor2D() { maxMotorTorque = torque, motorSpeed = -speed };
		motorBackward = new JointMotor2D() { maxMotorTorque = torque, motorSpeed = speed };
		motorBreaking = new JointMotor2D() { maxMotorTorque = breakTorque, motorSpeed = 0 };
		// JointMotor2D is a struct, so the front joint keeps this full-torque brake even after
		// motorBreaking is replaced below; e.g. breakTorque 100 and load 0.5 give 100 on the front
		// and 50 on the rear.
		frontWheelJoint.motor = motorBreaking;
		
		// rear break load - (bias action)
		motorBreaking = new JointMotor2D() { maxMotorTorque = breakTorque * rearWheelBrakingLoad, motorSpeed = 0 };
		
		// A torque of 1 at zero speed only lightly resists rolling, unlike the full brake.
		motorWaiting = new JointMotor2D() { maxMotorTorque = 1, motorSpeed = 0 };
	}

	public void VehicleBroken()
	{
		isVehicleBroken = true;

		// Leaves the light hold on the rear wheel; the broken flag stops input from changing it
		// afterwards.
		SetWaiting();
	}

	/// <summary>
	/// Applies the same break force to every Joint2D on this object and its children, wheel joints
	/// included.
	/// </summary>
	public void SetJointBreakForce(float force)
	{
		Joint2D[] joints = GetComponentsInChildren<Joint2D>();
		
		foreach(Joint2D joint in joints)
		{
			joint.breakForce = force;
		}
	}

	private void Update()
	{
		HandleKeyboardInput();
	}

	private void FixedUpdate()
	{
		// The order is torque, then motors, then the direction recomputed from the velocity after
		// these changes.
		if(GameStateManager.gameState == GameStateManager.GameState.PLAY)
		{
			UpdateBodyRotation();
			
			UpdateMovement();
			
			movementDirection.UpdateMovementDirection(bodyFrame.velocity.x);
		}
		else
		{
			SetBreaking();
		}	
	}


	/// <summary>
	/// While reverse is held the bike brakes as long as it still moves right, and switches to the
	/// reverse motor once velocity.x reaches zero or below.
	/// </summary>
	private void UpdateMovement ()
	{
		// wait for the forward movement to break
		if(movementDirection.isMovingBackward == true)
		{
			if(bodyFrame.velocity.x > 0)
			{
				SetBreaking();
			}
		}

		// check if we should accelerate with a new direction 
		if(movementDirection.isMovingBackward == true)
		{
			if(bodyFrame.velocity.x <= 0)
			{
				SetBackward();
			}
		}

		// particles
		if(movementDirection.isMovingForward == true)
		{
			// Feeds the exhaust each physics step so its emission ramps up while forward is held
			// and fades otherwise.
			exhaust.UpdateParticles(true);
		}
		else
		{
			exhaust.UpdateParticles(false);
		}
	}

	private void UpdateBodyRotation()
	{
		if(movementDirection.isRotateClockwise == true)
		{
			// Clockwise rotation needs negative torque in 2D.
			bodyFrame.AddTorque(-bodyRotation);
		}
		else if(movementDirection.isRotateCounterClockwise == true)
		{
			bodyFrame.AddTorque(bodyRotation);
		}
	}

	private void HandleKeyboardInput()
	{
		if(Input.GetKeyDown(KeyCode.RightArrow) == true)
		{
			RotateClockwise(true);
		}
		if(Input.GetKeyUp(KeyCode.RightArrow) == true)
		{
			RotateClockwise(false);
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow) == true)
		{
			RotateCounterClockwise(true);
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow) == true)
		{
			RotateCounterClockwise(false);
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow) == true)
		{
			MoveBackward(true);
		}
		if(Input.GetKeyUp(KeyCode.DownArrow) == true)
		{
			MoveBackward(false);
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow) == true)
		{
			MoveForward(true);
		}
		if(Input.GetKeyUp(KeyCode.UpArrow) == true)
		{
			MoveForward(false);
		}
	}

	/// <summary>
	/// A release that arrives while broken or outside PLAY is dropped as well, so the flag keeps
	/// its last value.
	/// </summary>
	public void RotateClockwise(bool isDown)
	{
		if(isVehicleBroken == true || GameStateManager.gameState != GameStateManager.GameState.PLAY)
		{
			return;
		}

		movementDirection.isRotateClockwise = isDown;
	}

	public void RotateCounterClockwise(bool isDown)
	{
		if(isVehicleBroken == true || GameStateManager.gameState != GameStateManager.GameState.PLAY)
		{
			return;
		}

		movementDirection.isRotateCounterClockwise = isDown;
	}

	public void MoveForward(bool isDown)
	{
		if(isVehicleBroken == true || GameStateManager.gameState != GameStateManager.GameState.PLAY)
		{
			return;
		}

		// Pressing sets the motor at once; releasing falls back to reverse if that key is still
		// held, else to the light hold.
		if(isDown == true)
		{
			movementDirection.isMovingForward = true;
			SetForward();
		}
		else
		{
			movementDirection.isMovingForward = false;
			
			if(movementDirection.isMovingBackward == true)
			{
				SetBackward();
			}
			else
			{
				SetWaiting();
			}
		}
	}

	public void MoveBackward(bool isDown)
	{
		if(isVehicleBroken == true || GameStateManager.gameState != GameStateManager.GameState.PLAY)
		{
			return;
		}

		// Pressing sets the reverse motor at once, but UpdateMovement turns it into braking until
		// the bike stops moving forward.
		if(isDown == true)
		{
			movementDirection.isMovingBackward = true;
			SetBackward();
		}
		else
		{
			movementDirection.isMovingBackward = false;
			
			if(movementDirection.isMovingForward == true)
			{
				SetForward();
			}
			else
			{
				SetWaiting();
			}
		}
	}

	/// <summary>
	/// The front motor is switched off so only the rear wheel drives.
	/// </summary>
	private void SetForward()
	{
		rearWheelJoint.motor = motorForward;
		rearWheelJoint.useMotor = true;
		frontWheelJoint.useMotor = false;
	}

	private void SetBackward()
	{
		rearWheelJoint.motor = motorBackward;
		rearWheelJoint.useMotor = true;
		frontWheelJoint.useMotor = false;
	}

	private void SetWaiting()
	{
		// The null check lets these run after either joint reference is gone.
		if(rearWheelJoint != null && frontWheelJoint != null)
		{
			rearWheelJoint.useMotor = true;
			rearWheelJoint.motor = motorWaiting;
			frontWheelJoint.useMotor = false;
		}

	}

	private void SetBreaking()
	{
		if(rearWheelJoint != null && frontWheelJoint != null)
		{
			rearWheelJoint.useMotor = true;
			rearWheelJoint.motor = motorBreaking;
			// Both wheels brake here: the rear with its reduced torque, the front with the full
			// brake motor set in InitializeMotors.
			frontWheelJoint.useMotor = true;
		}
	}
}
