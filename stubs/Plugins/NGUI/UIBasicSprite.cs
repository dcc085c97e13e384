// Stand-in of NGUI's UIBasicSprite: what sprites and textures share (fill amount, flip).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both
    }

    public Flip flip = Flip.Nothing;

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}
