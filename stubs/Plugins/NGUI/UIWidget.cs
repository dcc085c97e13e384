// Stand-in of NGUI's UIWidget: a rectangle of the UI with its colour, size, depth, material and texture.
// It keeps its values; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public bool autoResizeBoxCollider;

    int mWidth = 100;
    int mHeight = 100;
    Material mMaterial;
    Texture mTexture;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
    }

    public virtual Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture != null ? mTexture : mMaterial != null ? mMaterial.mainTexture : null; }
        set { mTexture = value; }
    }

    // Nothing is drawn, so there is no draw call to rebuild.
    public void MarkAsChanged()
    {
    }
}
