/*
 * Calls the rider's break handling when a joint on this object breaks, and plays the assigned
 * sound at a random pitch between 0.75 and 2.
 */
using UnityEngine;

public class JointBreakDetection : MonoBehaviour 
{
	public AudioSource source;
	private void OnJointBreak2D (Joint2D joint)
	{
		GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().BreakBikeConnections();

		if(source)
		{
			source.pitch = Random.Range(0.75f, 2.0f);
			source.Play();
		}

	}
}
