// Stand-in of NGUI's UICenterOnChild: springs the scroll view's panel so that a child comes to the
// centre of its clip region, and calls onFinished when it is there.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null || target == null) return;
        mCenteredObject = target.gameObject;
        Vector4 clip = panel.finalClipRegion;
        Vector3 offset = panel.cachedTransform.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        UIScrollView sv = panel.GetComponent<UIScrollView>();
        if (sv != null && !sv.canMoveHorizontally) offset.x = 0f;
        if (sv != null && !sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
