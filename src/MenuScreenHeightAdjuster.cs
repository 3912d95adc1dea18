/*
 * At startup, sets the layout element's minimum height to the viewport's height, so the element is
 * at least one viewport tall; nothing happens if either reference is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScreenHeightAdjuster : MonoBehaviour
{
    public RectTransform viewport;
    public LayoutElement layoutElement;

    // Use this for initialization
    void Start ()
    {
		if(layoutElement != null && viewport != null)
        {
            layoutElement.minHeight = viewport.rect.height;
            print("==> Viewport Height: " + viewport.rect.height);
        }
    }
}
