/*
 * Forwards UI button press and release states to the BikeController on the object tagged "Bike",
 * found once at Start.
 */
using UnityEngine;

public class ControllButtons : MonoBehaviour {

	BikeController controller;

	void Start () {
		controller = GameObject.FindGameObjectWithTag ("Bike").GetComponent<BikeController>();
	}

	public void RotateClockwise(bool isDown) {
		controller.RotateClockwise (isDown);
	}

	public void RotateCounterClockwise(bool isDown) {
		controller.RotateCounterClockwise (isDown);
	}

	public void MoveForward(bool isDown) {
		controller.MoveForward (isDown);
	}

	public void MoveBackward(bool isDown) {
		controller.MoveBackward (isDown);
	}
}
