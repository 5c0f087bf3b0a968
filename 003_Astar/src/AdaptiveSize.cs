/*
 * Resizes this RectTransform along one axis to fit its children. LateUpdate watches the child
 * count and, once it changes, waits a frame and then calls UpdateSize. UpdateSize sets the width
 * (column) or the height (row) to either the grid layout group's minimum size or the sum of the
 * children's sizes, plus the matching offset component.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveSize : MonoBehaviour
{
    public GridLayoutGroup gridLayoutGroup;
    public AdaptiveType adaptiveType;
    public Vector2 offset;

    private RectTransform rect;

    private int delay;
    /// <summary>
    /// Starts at 0, so the first LateUpdate on an object that already has children counts as a
    /// change and triggers a resize.
    /// </summary>
    private int childCount;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        if (transform.childCount != childCount)
        {
            // A change seen in frame N sets 2 and is decremented to 1 in the same call, so
            // UpdateSize runs in frame N+1; another change before then restarts the wait.
            delay = 2;
        }


        // Stored after the comparison, so the next frame compares against this frame's count.
        childCount = transform.childCount;

        if (delay > 0)
        {
            delay--;
            if (delay <= 0)
            {
                UpdateSize();
            }
        }
    }

    private void UpdateSize()
    {
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }

        // column sets only the width and row only the height; only that axis takes its offset.
        switch (adaptiveType)
        {
            case AdaptiveType.column:
                float width = GetChildWidth();
                // When a grid layout group is assigned, its minWidth is used and the summed width
                // computed above is not.
                if (gridLayoutGroup)
                {
                    rect.sizeDelta = new Vector2(gridLayoutGroup.minWidth + offset.x, rect.sizeDelta.y);
                }
                else
                {
                    rect.sizeDelta = new Vector2(width + offset.x, rect.sizeDelta.y);
                }

                break;
            case AdaptiveType.row:
                float height = GetChildrenHeight();
                if (gridLayoutGroup)
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, gridLayoutGroup.minHeight + offset.y);
                }
                else
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, height + offset.y);
                }

                break;
        }
    }

    /// <summary>
    /// Adds up sizeDelta.x of each direct child that has a RectTransform, skipping the others;
    /// spacing and padding are not included, and sizeDelta equals the size only when the child's
    /// anchors don't stretch.
    /// </summary>
    public float GetChildWidth()
    {
        float total = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform rectTransform = transform.GetChild(i).GetComponent<RectTransform>();
            if (rectTransform)
            {
                total += rectTransform.sizeDelta.x;
            }
        }

        return total;
    }

    float GetChildrenHeight()
    {
        float total = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform rectTransform = transform.GetChild(i).GetComponent<RectTransform>();
            if (rectTransform)
            {
                total += rectTransform.sizeDelta.y;
            }
        }

        return total;
    }

    public enum AdaptiveType
    {
        column,
        row
    }
}
