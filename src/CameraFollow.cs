/*
 * Makes the camera follow the object tagged FollowTarget. It snaps to the target at start, keeping
 * its own z, then eases x and y toward it each physics step with SmoothDamp.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float smoothDamp;
	public float offset;
	private Transform target;

	private float currentVerticalPosition;
	private float currentHorizontalPosition;
	
	private Vector3 position;

	private void Start()
	{
		target = GameObject.FindGameObjectWithTag("FollowTarget").transform;
		Vector3 startPosition = new Vector3(target.position.x, target.position.y, transform.position.z);
		transform.position = startPosition;
	}

	private void FixedUpdate()
	{
		// The start point is the current x plus offset, so a nonzero offset shifts where each step
		// begins; the smoothing time is smoothDamp scaled by the frame time.
		position.x = Mathf.SmoothDamp(transform.position.x + offset, target.position.x, ref currentHorizontalPosition, smoothDamp * Time.deltaTime);
		position.y = Mathf.SmoothDamp(transform.position.y, target.position.y, ref currentVerticalPosition, smoothDamp * Time.deltaTime);
		position.z = transform.position.z;
		
		transform.position = position;
	}
}
