/*
 * Simple tweens of scale, position or UIWidget alpha, run as coroutines on a persistent singleton
 * that is created on first access. Each T method captures the start value when called. Run then
 * feeds apply the fraction time/duration once per frame, forces exactly 1 at the end, and calls
 * onEnd.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 简单的缩放、位移、透明度动画（按帧插值），完成后回调
/// </summary>
public class CustomMotion : MonoBehaviour
{
    private static CustomMotion _instance;

    public static CustomMotion Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("CustomMotion");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CustomMotion>();
            }
            return _instance;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void TScale(Transform target, float duration, Vector3 to, Action onEnd)
    {
        Vector3 from = target.localScale;
        StartCoroutine(Run(duration, t => target.localScale = from + (to - from) * t, onEnd));
    }

    public void TPos(Transform target, float duration, Vector3 to, Action onEnd)
    {
        Vector3 from = target.localPosition;
        StartCoroutine(Run(duration, t => target.localPosition = from + (to - from) * t, onEnd));
    }

    public void TUIAlpha(Transform target, float duration, float to, Action onEnd)
    {
        UIWidget widget = target.GetComponent<UIWidget>();
        // Without a UIWidget the start is 1 and apply does nothing, but onEnd still fires after
        // the duration.
        float from = widget != null ? widget.alpha : 1f;
        StartCoroutine(Run(duration, t =>
        {
            if (widget != null)
            {
                widget.alpha = from + (to - from) * t;
            }
        }, onEnd));
    }

    private IEnumerator Run(float duration, Action<float> apply, Action onEnd)
    {
        float time = 0f;
        // A duration of 0 or less skips the loop and jumps straight to the end value and onEnd in
        // the same call. With 0.5 s and 0.2 s frames, t goes 0, 0.4, 0.8, then 1.
        while (time < duration)
        {
            apply(time / duration);
            yield return null;
            // Time is added after the yield, so the first frame always applies 0.
            time += Time.deltaTime;
        }
        apply(1f);
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
