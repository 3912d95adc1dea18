using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's vertical page scroller: the pages are the scroll view content's children, and each
/// page's normalized scroll position is worked out from the page heights.
/// </summary>
public class PageSelector : MonoBehaviour
{
    public ScrollRect scrollView;

    private float[] normalizedPagePositions;

    private void Start()
    {
        StartCoroutine(RecalculateLayout());
    }

    /// <summary>
    /// One position a page, top page first: 1 is the top of the content, 0 the bottom. Null until
    /// the first layout.
    /// </summary>
    public float[] GetNormalizedPagePositions()
    {
        return normalizedPagePositions;
    }

    public float GetNormalizedScrollPosition()
    {
        return scrollView.verticalNormalizedPosition;
    }

    /// <summary>
    /// Waits for the end of the frame so pages added this frame are counted.
    /// </summary>
    public IEnumerator RecalculateLayout()
    {
        yield return new WaitForEndOfFrame();

        RectTransform content = scrollView.content;
        float contentHeight = 0;
        foreach (RectTransform page in content)
        {
            contentHeight += page.rect.height;
        }
        // Only the part of the content taller than the viewport scrolls.
        float scrollableHeight = contentHeight - scrollView.viewport.rect.height;

        float[] positions = new float[content.childCount];
        float pageTop = 0;
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = scrollableHeight > 0 ? 1 - Mathf.Min(pageTop / scrollableHeight, 1) : 1;
            pageTop += ((RectTransform)content.GetChild(i)).rect.height;
        }
        normalizedPagePositions = positions;
    }
}
