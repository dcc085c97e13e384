// Stand-in of NGUI's UITweener: the base of the tweens. Each frame it moves its factor from 0 to 1
// (or back) over its duration, after its delay, eases it by its method (and its curve, if it has one),
// hands it to the tween (OnUpdate), and when a one-shot tween ends it disables itself and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    bool mForward = true;
    float mFactor;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp(value, 0f, 1f); }
    }

    float amountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            return mForward ? amount : -amount;
        }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected void Update()
    {
        // Both the start and each step use Time.time and Time.deltaTime. NGUI's UITweener has an
        // ignoreTimeScale flag, true by default, and with it set reads unscaled real time, so this
        // stub's tweens follow Time.timeScale where NGUI's would not.
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mForward = false;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mForward = true;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            enabled = false;
            // NGUI sets the static UITweener.current to this tween while onFinished runs; this
            // stub has no such field.
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp(factor, 0f, 1f);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * (float)Math.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * (float)Math.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            val = val - Mathf.Sin(val * 2f * (float)Math.PI) / (2f * (float)Math.PI);
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) return 7.5625f * (val - 0.545454f) * (val - 0.545454f) + 0.75f;
        if (val < 0.90909f) return 7.5625f * (val - 0.818181f) * (val - 0.818181f) + 0.9375f;
        return 7.5625f * (val - 0.9545454f) * (val - 0.9545454f) + 0.984375f;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    // Back to the start of the current direction, without playing.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
