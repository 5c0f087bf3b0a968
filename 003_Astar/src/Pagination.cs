/*
 * Tab control. Headers under headerHolder pair with contents under contentHolder by equal int
 * data. Selecting a header swaps sprites, moves every header between the unselected and selected
 * groups, shows the matching content and raises both change callbacks. When a template is set,
 * Awake deletes every other header child and leaves registration to SetPaginationCount; otherwise
 * it registers the existing children at once. SetPaginationCount rebuilds headers from a data list
 * and adds one empty head point per header, and Update copies each head point's rect layout onto
 * the header with the same index every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Pagination : MonoBehaviour
{
    public RectTransform headerHolder;
    public PaginationHeader paginationHeaderTemplate;
    public RectTransform contentHolder;
    public RectTransform selectHeaderGroup;
    public RectTransform disSelectHeaderGroup;
    /// <summary>
    /// Both callbacks fire after each selection, including the default one made during Initialize.
    /// The int callback receives the selected header's data.
    /// </summary>
    public Action<int> onHeaderChangedForNumber;
    public Action<PaginationHeader> onHeaderChanged;

    List<PaginationHeader> paginationHeaders = new List<PaginationHeader>();
    List<PaginationSubContent> paginationSubContents = new List<PaginationSubContent>();
    /// <summary>
    /// Empty RectTransforms that SetPaginationCount creates in headerHolder, matched to headers by
    /// index.
    /// </summary>
    List<Transform> headPoints = new List<Transform>();

    public List<PaginationHeader> PaginationHeaders
    {
        get
        {
            return paginationHeaders;
        }
    }
    public List<PaginationSubContent> PaginationSubContents
    {
        get
        {
            return paginationSubContents;
        }
    }

    void Awake()
    {
        // With a template, only the template child is kept and nothing is registered until
        // SetPaginationCount runs.
        if (paginationHeaderTemplate)
        {
            // Children are collected first and destroyed afterwards, because DestroyImmediate
            // inside the index loop would shrink childCount and skip children.
            List<GameObject> deletes = new List<GameObject>();
            for (int i = 0; i < headerHolder.childCount; i++)
            {
                if (headerHolder.GetChild(i) != paginationHeaderTemplate.transform)
                {
                    deletes.Add(headerHolder.GetChild(i).gameObject);
                }
            }
            for (int i = 0; i < deletes.Count; i++)
            {
                DestroyImmediate(deletes[i]);
            }
        }
        else
        {
            Initialize();
        }
    }

    private void Update()
    {
        for (int i = 0; i < paginationHeaders.Count; i++)
        {
            // Headers past the head point count keep their own layout. On Awake's no-template path
            // no head points exist, so nothing is copied.
            if (i < headPoints.Count)
            {
                RectTransform head = paginationHeaders[i].GetComponent<RectTransform>();
                RectTransform point = headPoints[i].GetComponent<RectTransform>();
                head.anchoredPosition = point.anchoredPosition;
                head.offsetMax = point.offsetMax;
                head.offsetMin = point.offsetMin;
                head.anchorMin = point.anchorMin;
                head.anchorMax = point.anchorMax;
                head.pivot = point.pivot;
                head.sizeDelta = point.sizeDelta;
            }
        }
    }

    public void SetPaginationCount(List<int> datas)
    {
        // The template is put back under headerHolder instead of being destroyed, since it is the
        // source for the rebuilt headers.
        for (int i = 0; i < paginationHeaders.Count; i++)
        {
            if (paginationHeaders[i] == paginationHeaderTemplate)
            {
                paginationHeaderTemplate.transform.SetParent(headerHolder);
            }
            else
            {
                DestroyImmediate(paginationHeaders[i].gameObject);
            }
        }
        paginationHeaders.Clear();
        for (int i = 0; i < headPoints.Count; i++)
        {
            DestroyImmediate(headPoints[i].gameObject);
        }
        headPoints.Clear();
        Utility.Unity.ReorganizeChildCount(headerHolder, paginationHeaderTemplate.transform, datas.Count);
        for (int i = 0; i < datas.Count; i++)
        {
            // Data is set on the first datas.Count children, and Initialize writes the same values
            // again.
            headerHolder.GetChild(i).gameObject.GetOrAddComponent<PaginationHeader>().data = datas[i];
        }
        Initialize(datas);

        // Head points are created after Initialize, so its scan of headerHolder's children does
        // not register them as headers.
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject headPoint = new GameObject("head point" + i);
            headPoint.AddComponent<RectTransform>();
            headPoint.transform.SetParent(headerHolder);
            headPoints.Add(headPoint.transform);
        }
    }

    /// <summary>
    /// Registers headers and contents. Headers get the given data, or else their child index. Then the first
    /// header flagged isDefaultHeader is selected. If none is flagged, nothing is selected and
    /// content visibility stays as it was.
    /// </summary>
    void Initialize(List<int> datas = null)
    {
        for (int i = 0; i < headerHolder.childCount; i++)
        {
            Transform headerT = headerHolder.GetChild(i);
            PaginationHeader paginationHeader = headerT.gameObject.GetOrAddComponent<PaginationHeader>();
            // Without a list, or past its end, the child index becomes the data, so header i pairs
            // with content whose data is i.
            paginationHeader.data = datas != null && i < datas.Count ? datas[i] : i;
            paginationHeaders.Add(paginationHeader);
            // The lambda captures this iteration's header variable, so each click selects its own
            // header.
            EventTriggerListener.Get(headerT).onClick = (PointerEventData eventData) =>
            {
                SelectHeader(paginationHeader);
            };
        }

        // Every child of contentHolder gets a PaginationSubContent, so it takes part in showing
        // and hiding.
        for (int i = 0; i < contentHolder.childCount; i++)
        {
            Transform contentT = contentHolder.GetChild(i);
            paginationSubContents.Add(contentT.gameObject.GetOrAddComponent<PaginationSubContent>());
        }

        foreach (PaginationHeader paginationHeader in paginationHeaders)
        {
            if (paginationHeader.isDefaultHeader)
            {
                SelectHeader(paginationHeader);
                break;
            }
        }
    }

    /// <summary>
    /// Selects the first header with that data. An unknown value selects nothing and raises no
    /// callback.
    /// </summary>
    public void SelectHeader(int headData)
    {
        for (int i = 0; i < paginationHeaders.Count; i++)
        {
            if (paginationHeaders[i].data == headData)
            {
                SelectHeader(paginationHeaders[i]);
                break;
            }
        }
    }

    public void SelectHeader(PaginationHeader paginationHeader)
    {
        PaginationSubContent paginationSubContent = null;
        // Every header is reset and moved to the unselected group first, then the chosen one moves
        // to the selected group.
        foreach (PaginationHeader header in paginationHeaders)
        {
            header.Unselected();
            header.transform.SetParent(disSelectHeaderGroup);
        }
        foreach (PaginationSubContent subContent in paginationSubContents)
        {
            // Contents with negative data are skipped, so selection never hides or shows them.
            if (subContent.data >= 0)
            {
                subContent.gameObject.SetActive(false);
                // If several contents share the header's data, all are hidden and only the last
                // one found is shown.
                if (subContent.data == paginationHeader.data)
                {
                    paginationSubContent = subContent;
                }
            }
        }
        // The header is selected and the callbacks fire even when no content matches.
        paginationHeader.Selected();
        paginationHeader.transform.SetParent(selectHeaderGroup);
        if (paginationSubContent)
        {
            paginationSubContent.gameObject.SetActive(true);
        }

        if (onHeaderChangedForNumber != null)
        {
            onHeaderChangedForNumber(paginationHeader.data);
        }
        if (onHeaderChanged != null)
        {
            onHeaderChanged.Invoke(paginationHeader);
        }
    }


}
