/*
 * Lays out one instance of each bike prefab, plus a shadow, along the x axis, and moves this
 * orthographic camera so it keeps the selected bike in frame. Start records each bike's spawn
 * position as a camera target and snaps the camera to the bike chosen in GameManager. Each
 * FixedUpdate eases the camera's x toward the current target and sets its y from the scroll state
 * of the PageSelector. ShowNextBike and ShowPreviousBike change targetIndex and keep GameManager
 * and the indicator dots in step with it. The bikes list is public, so other menu scripts can read
 * the selected bike's BikeInformation.
 */
using System.Collections.Generic;
using UnityEngine;

public class BikeSelectionCamera : MonoBehaviour {
    public int targetIndex;
    public float smoothDampTime;
    public float instantiatePositionSpacing;
    public Vector3 instantiatePosition;
    public Vector3 cameraPositionOffset;

    public GameObject bikeShadow;
    public Vector3 shadowPosition;

    public BikeSelectorIndicatorManager indicatorManager;
    public PageSelector pageSelector;
    public GameObject[] bikePrefabs;

    /// <summary>
    /// Twice the camera's orthographic size, which is the full height of the view in world units;
    /// FixedUpdate uses it to scroll vertically one view height per page.
    /// </summary>
    private float cameraOrthographicSize;
    /// <summary>
    /// Camera targets with the same index as bikes and bikePrefabs; each entry is the position
    /// where that bike was spawned.
    /// </summary>
    private List<Vector3> targetPositions = new List<Vector3>();
    [HideInInspector]
    public List<GameObject> bikes = new List<GameObject>();
    /// <summary>
    /// SmoothDamp velocity carried between frames; only its x movement is applied to the camera.
    /// </summary>
    private Vector2 currentVelocity;
    private Vector3 tempPosition;

    private float normalizedScrollPosition;
    private float[] normalizedPagePositions;

	// Use this for initialization
	void Start ()
    {
        // Bike i sits at instantiatePosition.x + i * spacing, so with spacing 10 the third bike (i
        // = 2) is 20 units to the right of the first. Its shadow gets the same x shift from
        // shadowPosition.
        for (int i = 0; i < bikePrefabs.Length; i++)
        {
            Vector3 position = instantiatePosition;
            position.x += instantiatePositionSpacing * i;
            GameObject bike = Instantiate(bikePrefabs[i], position, Quaternion.identity);


            Vector3 shadowPos = shadowPosition;
            shadowPos.x += instantiatePositionSpacing * i;
            Instantiate(bikeShadow, shadowPos, Quaternion.identity);
            targetPositions.Add(bike.transform.position);
            bikes.Add(bike);
        }

        // The selected bike index must be within 0..bikePrefabs.Length-1, because targetPositions
        // and the indicators are indexed by it.
        targetIndex = GameManager.selectedBikeIndex;
        indicatorManager.PopulateIndicators(bikePrefabs.Length, targetIndex);
        cameraOrthographicSize = GetComponent<Camera>().orthographicSize * 2;
        // Only x is snapped to the selected bike. y keeps the field's default of zero until
        // FixedUpdate sets it, and z stays at the camera's own depth.
        tempPosition.x = targetPositions[targetIndex].x + cameraPositionOffset.x;
        tempPosition.z = transform.position.z;
        transform.position = tempPosition;
    }

    private void FixedUpdate()
    {
        normalizedPagePositions = pageSelector.GetNormalizedPagePositions();
        normalizedScrollPosition = pageSelector.GetNormalizedScrollPosition();

        // Until the page selector can report page positions, the camera is left where it is.
        if (normalizedPagePositions == null)
        {
            return;
        }

        // Takes the first two page positions as the ends of the scroll range. With pages at 1 and
        // 0.5 and scroll at 0.75, normalizedPosition is 0.5, so the camera rises half a view
        // height above the bike's offset position.
        float viewRange = normalizedPagePositions[0] - normalizedPagePositions[1];
        float normalizedPosition = (normalizedScrollPosition - normalizedPagePositions[1]) / viewRange;

        tempPosition = targetPositions[targetIndex] + cameraPositionOffset;
        tempPosition.y += cameraOrthographicSize * normalizedPosition;
        tempPosition.z = transform.position.z;
        // x starts from the camera's current x, so the change toward the target is eased by
        // SmoothDamp over smoothDampTime instead of jumping. y is set directly from the scroll
        // position with no easing.
        tempPosition.x = transform.position.x;
        tempPosition.x = Vector2.SmoothDamp(tempPosition, targetPositions[targetIndex] + cameraPositionOffset, ref currentVelocity, smoothDampTime, float.MaxValue, Time.deltaTime).x;
        tempPosition.z = transform.position.z;
        transform.position = tempPosition;
    }

    public void ShowNextBike()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        // The index stops at the last bike, so a press there only plays the click.
        if (targetIndex < bikePrefabs.Length - 1)
        {
            targetIndex++;
            GameManager.SetSelectedBikeIndex(targetIndex);
            indicatorManager.SetSelected(targetIndex);
        }
    }

    public void ShowPreviousBike()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<MainMenuAudioManager>().PlayButtonClick();
        if (targetIndex > 0)
        {
            targetIndex--;
            GameManager.SetSelectedBikeIndex(targetIndex);
            indicatorManager.SetSelected(targetIndex);
        }
    }

    public void BikeUpgradedWiggle()
    {
        // Pushes every Rigidbody2D part of the selected bike downward with a random force from 2
        // to 5, so the bike visibly bounces.
        Rigidbody2D[] parts = bikes[targetIndex].GetComponentsInChildren<Rigidbody2D>();
        foreach(Rigidbody2D ridgid in parts)
        {
            ridgid.AddForce(new Vector2(0, -(Random.Range(2f, 5f))));
        }
    }
}
