// Stand-in for NGUI's tweens (NGUI 3.x): UITweener, TweenPosition, TweenScale, TweenRotation,
// TweenTransform and UIPlayTween. They run over the engine's simulated time in Update and fire
// onFinished when a one-shot tween ends.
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
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor = 0f;
    float mDirection = 1f;
    float mWaited = 0f;

    void Update()
    {
        // The delay is waited once after each reset.
        if (mWaited < delay)
        {
            mWaited += Time.deltaTime;
            return;
        }
        mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
        if (style == Style.Loop)
        {
            mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float value = factor;
        switch (method)
        {
            case Method.EaseIn:
                value = factor * factor;
                break;
            case Method.EaseOut:
                value = 1f - (1f - factor) * (1f - factor);
                break;
            case Method.EaseInOut:
                value = factor * factor * (3f - 2f * factor);
                break;
        }
        OnUpdate(value, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// Goes back to the start of the current direction (from when forward) and waits the delay
    /// again.
    /// </summary>
    public void ResetToBeginning()
    {
        mWaited = 0f;
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor, false);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    // Euler angles.
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 angles = from * (1f - factor) + to * factor;
        transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.position = from.position * (1f - factor) + to.position * factor;
        transform.localScale = from.localScale * (1f - factor) + to.localScale * factor;
    }
}

public class UIPlayTween : MonoBehaviour
{
    // The object whose tweens play; this object when not set.
    public GameObject tweenTarget;
    // Only tweens of this group play.
    public int tweenGroup = 0;
    // Also the tweens on the target's active children.
    public bool includeChildren = false;
    // Each tween starts again from its beginning instead of going on from where it is.
    public bool resetOnPlay = false;
    // Runs once every tween this started has finished.
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        mActive = 0;
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup != tweenGroup)
            {
                continue;
            }
            mActive++;
            tween.Play(forward);
            if (resetOnPlay)
            {
                tween.ResetToBeginning();
            }
            EventDelegate.Add(tween.onFinished, OnTweenFinished);
        }
    }

    void OnTweenFinished()
    {
        if (mActive > 0 && --mActive == 0)
        {
            EventDelegate.Execute(onFinished);
        }
    }
}
