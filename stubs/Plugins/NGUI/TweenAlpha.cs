// Stand-in of NGUI's TweenAlpha: fades the object's widget or panel (its UIRect) from `from` to `to`.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from * (1f - factor) + to * factor;
    }
}
