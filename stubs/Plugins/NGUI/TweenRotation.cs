// Stand-in of NGUI's TweenRotation: turns the object (local Euler angles) from `from` to `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = from * (1f - factor) + to * factor;
    }
}
