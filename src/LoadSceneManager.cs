/*
 * Loads scenes by name from a lazily created object that is kept across loads, so its coroutine
 * survives the switch. LoadSceneByName raises bLoading and, when a UI root exists, flags its
 * loading panel. One frame after the load call, the name is parsed into GameScene, so "Play"
 * stores 2, and bLoading is cleared. A name that matches no GameScene member makes Enum.Parse
 * throw, which leaves bLoading true.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 切换场景：显示加载界面，帧末换场景，记下当前场景编号
/// </summary>
public class LoadSceneManager : MonoBehaviour
{
    private static LoadSceneManager _instance;

    /// <summary>
    /// 当前场景编号（GameScene）
    /// </summary>
    public int currSChange;

    public static LoadSceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LoadSceneManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<LoadSceneManager>();
            }
            return _instance;
        }
    }

    public void LoadSceneByName(string sceneName)
    {
        HandleLoadScene.bLoading = true;
        if (GameUIControl.Instance != null)
        {
            GameUIControl.Instance.ldPanel.bUse = true;
        }
        StartCoroutine(Load(sceneName));
    }

    private IEnumerator Load(string sceneName)
    {
        Application.LoadLevel(sceneName);
        yield return null;
        currSChange = (int)Enum.Parse(typeof(GameScene), sceneName);
        HandleLoadScene.bLoading = false;
    }
}
