// Stand-in of NGUI's UIScrollView: a panel whose content is dragged. Nothing is dragged here; it keeps
// its drag amount, and going back to the start puts the panel where it began.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onDragStarted;
    public Vector3 currentMomentum = Vector3.zero;

    UIPanel mPanel;
    Vector3 mStartPosition;
    Vector2 mDragAmount;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        mDragAmount = new Vector2(Mathf.Clamp(x, 0f, 1f), Mathf.Clamp(y, 0f, 1f));
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
        transform.localPosition = mStartPosition;
    }

    // There are no scroll bars and no content bounds to follow.
    public void UpdatePosition()
    {
    }

    public void UpdateScrollbars(bool recalculateBounds)
    {
    }
}
