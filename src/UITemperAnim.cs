/*
 * Shows the root for Duration seconds using a coroutine, then hides it and runs the callback.
 * Calling Play again while one is running starts a second coroutine, and the first one to finish
 * hides the root.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 使用性格卡后的性格变化动画，播完回调
/// </summary>
public class UITemperAnim : MonoSingleton<UITemperAnim>
{
    public const float Duration = 1.5f;

    [SerializeField]
    private GameObject root;

    private void Awake()
    {
        root.SetActive(false);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void Play(Action onDone)
    {
        root.SetActive(true);
        StartCoroutine(Playing(onDone));
    }

    private IEnumerator Playing(Action onDone)
    {
        yield return new WaitForSeconds(Duration);
        root.SetActive(false);
        if (onDone != null)
        {
            onDone();
        }
    }
}
