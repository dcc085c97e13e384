using UnityEngine;

/// <summary>
/// One dealer of the dealer carousel: dragging it turns the carousel, releasing it lets the
/// carousel settle, clicking it brings it to the front.
/// </summary>
public class MyDragObject : MonoBehaviour
{
    public int ID;
    public float CurrentAngle;

    private bool isDragged;

    public void SetDepth(float depth)
    {
        // The fraction of depth is dropped; direct children draw one level above the parent,
        // deeper descendants keep their depth.
        int baseDepth = (int)depth;
        GetComponent<UIWidget>().depth = baseDepth;
        for (int i = 0; i < transform.childCount; i++)
        {
            UIWidget child = transform.GetChild(i).GetComponent<UIWidget>();
            if (child != null)
            {
                child.depth = baseDepth + 1;
            }
        }
    }

    /// <summary>
    /// Press clears the drag flag so the next click counts again.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            isDragged = false;
        }
        else if (isDragged)
        {
            CarouselController.Instance.MoveIt(0, false);
        }
    }

    void OnDrag(Vector2 delta)
    {
        isDragged = true;
        CarouselController.Instance.MoveIt(delta.x, true);
    }

    void OnClick()
    {
        // A click that ends a drag is ignored, so turning the carousel never selects a dealer.
        if (!isDragged)
        {
            CarouselController.Instance.OnItemClickHandler(ID, CurrentAngle);
        }
    }
}
