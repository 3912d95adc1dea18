/*
 * Sets the orthographic camera's size at start, in play and edit mode, so the visible width
 * matches the target resolution's width on any screen shape.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraScaler : MonoBehaviour
{
	public float targetWidth;
	public float targetHeight;
	public float targetOrthographicSize;
	
	private void Start()
	{
		Camera camera = GetComponent<Camera>();

		// math to allow for different screen sizes
		float sizeMultiplier = targetOrthographicSize / targetHeight * targetWidth;
		// E.g. target 1920×1080 at size 5 gives 8.89; on a 1280×1024 screen the size becomes 7.11,
		// and half-width 7.11 × 1.25 still equals 8.89.
		camera.orthographicSize = sizeMultiplier / Screen.width * Screen.height;
	}
}
