// Stand-in of NGUI's UIPlayTween: plays its target's tween forward when the object gets a click.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;

    void OnClick()
    {
        UITweener tween = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UITweener>();
        if (tween != null) tween.PlayForward();
    }
}
