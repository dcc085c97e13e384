// Stand-in of NGUI's UIButtonColor: tints its target widget (tweenTarget, else its own object) with the
// colour of the button's state.
using UnityEngine;

/// <summary>
/// Lacks NGUI's hover and press handlers, so only SetState changes the state.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    protected UIWidget mWidget;
    Color mDefaultColor = Color.white;
    bool mInitDone;

    // The colour of the Normal state: the target widget's own colour until it is set.
    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
            if (mState == State.Normal) ApplyColor();
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
        OnInit();
    }

    protected virtual void OnInit()
    {
    }

    protected virtual void Awake()
    {
        Init();
    }

    /// <summary>
    /// Sets the colour at once whatever instant says; NGUI tweens it unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        ApplyColor();
    }

    void ApplyColor()
    {
        if (mWidget == null) return;
        if (mState == State.Hover) mWidget.color = hover;
        else if (mState == State.Pressed) mWidget.color = pressed;
        else if (mState == State.Disabled) mWidget.color = disabledColor;
        else mWidget.color = mDefaultColor;
    }
}
