// Stand-in of NGUI's UITexture: a widget showing a texture, or the part uvRect of it.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
