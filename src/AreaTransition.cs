/*
 * Screen mask for area changes, reached through the static Instance set in Awake. Play starts a
 * coroutine that shows the mask, waits 0.3 s, runs onCovered, waits 0.3 s more, then hides it and
 * runs onEnd.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 切换区域时的遮罩：遮住画面，切换完再移开
/// </summary>
public class AreaTransition : MonoBehaviour
{
    public static AreaTransition Instance { get; private set; }

    /// <summary>遮罩（显示时表示正在切换）</summary>
    public UITexture panel;

    void Awake()
    {
        Instance = this;
        panel.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // A newer instance may already have replaced Instance; only clear it if it still points
        // here.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 遮住画面，执行切换，停一会儿再移开
    /// </summary>
    public void Play(Action onCovered, Action onEnd = null)
    {
        StartCoroutine(Transit(onCovered, onEnd));
    }

    private IEnumerator Transit(Action onCovered, Action onEnd)
    {
        panel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        if (onCovered != null)
        {
            onCovered();
        }
        yield return new WaitForSeconds(0.3f);
        panel.gameObject.SetActive(false);
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
