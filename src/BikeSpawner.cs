/*
 * Creates the chosen bike at the spawner's position when the scene loads, or a test bike if none
 * is chosen, then unloads unused assets.
 */
using UnityEngine;

public class BikeSpawner : MonoBehaviour 
{
	private void Awake()
	{
		if(GameManager.selectedBikeGameObject)
		{
			Instantiate(GameManager.selectedBikeGameObject, transform.position, Quaternion.identity);
		}
		
		else
		{
			Debug.LogWarning("Bike prefab is NULL!");
			GameObject bike = Instantiate(GameManager.component.TEST_BIKE, transform.position, Quaternion.identity);
			// SetActive(true) is called only on the fallback copy.
			bike.SetActive(true);
		}
		

		
		Resources.UnloadUnusedAssets();

	}
}
