// Stand-in of NGUI's UIPanel: the container of widgets, with its alpha, depth and clip region.
// Nothing is drawn: the clip region only answers for sizes and visibility.
using System;
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }

    // Centre (x, y) and size (z, w) of the clip region, in the panel's space.
    public Vector4 finalClipRegion
    {
        get { return baseClipRegion; }
    }

    // The corners of the view (bottom-left, top-left, top-right, bottom-right) in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 size = GetViewSize();
            Vector4 r = clipping != UIDrawCall.Clipping.None ? finalClipRegion : new Vector4(0f, 0f, 0f, 0f);
            float x0 = r.x - size.x / 2f;
            float x1 = r.x + size.x / 2f;
            float y0 = r.y - size.y / 2f;
            float y1 = r.y + size.y / 2f;
            Transform t = cachedTransform;
            return new Vector3[] { t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
        }
    }

    public float width
    {
        get { return GetViewSize().x; }
    }

    public float height
    {
        get { return GetViewSize().y; }
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // Nothing is drawn, so there is no draw call to rebuild.
    public void SetDirty()
    {
    }

    // A widget is visible when the panel does not clip, or when it overlaps the clip region.
    public bool IsVisible(UIWidget w)
    {
        if (clipping == UIDrawCall.Clipping.None) return true;
        Vector3 p = cachedTransform.InverseTransformPoint(w.cachedTransform.position);
        Vector4 r = finalClipRegion;
        return Math.Abs(p.x - r.x) <= (r.z + w.width) / 2f && Math.Abs(p.y - r.y) <= (r.w + w.height) / 2f;
    }
}
