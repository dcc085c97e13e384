// Stand-in of NGUI's UITable: lays its active children out in a table of `columns` columns (0 for one
// row), each column as wide and each row as high as its largest widget.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns;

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
        return list;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : list.Count;
        int rows = cols > 0 ? (list.Count + cols - 1) / cols : 0;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            // Sizes come only from a UIWidget on the child itself, and are zero without one,
            // unlike NGUI, which measures the bounds of the child's whole widget hierarchy.
            Vector2 size = SizeOf(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }
        float y = 0f;
        for (int row = 0; row < rows; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < list.Count; col++)
            {
                Transform t = list[row * cols + col];
                t.localPosition = new Vector3(x, y, t.localPosition.z);
                x += colWidth[col];
            }
            y -= rowHeight[row];
        }
    }

    static Vector2 SizeOf(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        return w != null ? w.localSize : Vector2.zero;
    }
}
