// Stand-in of NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight, row by
// row (maxPerLine to a row, 0 for one row), in the order of its sorting.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom
    }

    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public Sorting sorting = Sorting.None;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    void Start()
    {
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) list.Add(child);
        }
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    // Takes the child out of the layout and closes the gap.
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public void Reposition()
    {
        ResetPosition(GetChildList());
        if (onReposition != null) onReposition();
    }

    void ResetPosition(List<Transform> list)
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
