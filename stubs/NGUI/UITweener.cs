// Stand-in for NGUI's UITweener: animates a value from "from" to "to" over "duration" seconds of the virtual
// clock while enabled: once (then it calls its onFinished callbacks and disables itself), in a loop, or to and
// fro (ping-pong).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;

    public float duration = 1f;

    /// <summary>
    /// The delay is never read here, so a tween starts moving on its first frame; NGUI waits this
    /// many seconds before the tween begins.
    /// </summary>
    public float delay;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;

    private bool mForward = true;

    protected abstract void OnUpdate(float factor);

    private void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += mForward ? step : -step;
        if (style == Style.Loop)
        {
            mFactor -= Mathf.FloorToInt(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mForward = !mForward;
        }
        mFactor = Mathf.Clamp01(mFactor);
        OnUpdate(mFactor);
        if (style == Style.Once && (mForward ? mFactor >= 1f : mFactor <= 0f))
        {
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray())
            {
                d.Execute();
            }
        }
    }

    public void ResetToBeginning()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor);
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
        enabled = true;
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        SetOnFinished(new EventDelegate(del));
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.enabled = true;
        return comp;
    }
}
