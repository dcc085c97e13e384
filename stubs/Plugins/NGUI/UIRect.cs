// Stand-in of NGUI's UIRect: the base of widgets and panels, with its four anchors and its alpha.
// Nothing is drawn or laid out on a screen here, so the anchors only keep what is set on them.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)Math.Round(absolute);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate,
        OnStart
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // Anchors every side to the object, at its edges plus the given pixels.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        bottomAnchor.Set(t, 0f, bottom);
        rightAnchor.Set(t, 1f, right);
        topAnchor.Set(t, 1f, top);
    }

    // The anchors are read where they are kept, and no screen layout follows them.
    public void ResetAnchors()
    {
    }

    public void UpdateAnchors()
    {
    }
}
