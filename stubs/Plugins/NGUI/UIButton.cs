// Stand-in of NGUI's UIButton: a button with a sprite per state and an onClick list, run when the
// object gets a click (the OnClick message) while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string hoverSprite;
    public string pressedSprite;

    string mNormalSprite;
    UISprite mSprite;

    // The sprite of the Normal state: the target sprite's own until it is set.
    public string normalSprite
    {
        get
        {
            Init();
            return mNormalSprite;
        }
        set
        {
            Init();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    // Enabled, and its collider (when it has one) takes clicks.
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else
            {
                enabled = value;
            }
        }
    }

    protected override void OnInit()
    {
        mSprite = mWidget as UISprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal) SetSprite(mNormalSprite);
        else if (state == State.Hover) SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
        else if (state == State.Pressed) SetSprite(pressedSprite);
    }

    void SetSprite(string sprite)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sprite)) mSprite.spriteName = sprite;
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
