/*
 * Treats any collision with an object tagged Obstacles as a crash and hands it to the rider.
 */
using UnityEngine;

public class RiderObstacleCollisionDetection : MonoBehaviour 
{
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.tag.Equals("Obstacles"))
		{
			//Breaks bike joints, gameover
			GameObject.FindGameObjectWithTag("Rider").GetComponent<Rider>().BreakBikeConnections();
		}
	}
}
