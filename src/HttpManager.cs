/*
 * Runs GET requests on a lazily created HttpManager object that is kept across scene loads.
 * SendRequest converts the millisecond timeout to seconds, so 5000 becomes 5. It then starts a
 * coroutine that checks each frame until the WWW request finishes or time runs out. Only a
 * finished request with no error yields its text; a timeout or an error gives null. The request is
 * disposed before a non-null callback runs, and the timeout follows Time.time, which tracks the
 * game's time scale.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 简单的 HTTP GET：超时或出错时回调 null，否则回调返回的文本
/// </summary>
public class HttpManager : MonoBehaviour
{
    private static HttpManager _instance;

    public static HttpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("HttpManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<HttpManager>();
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

    public void SendRequest(string url, int timeoutMs, Action<string> callback)
    {
        StartCoroutine(Request(url, timeoutMs / 1000f, callback));
    }

    private IEnumerator Request(string url, float timeout, Action<string> callback)
    {
        WWW www = new WWW(url);
        float start = Time.time;
        while (!www.isDone && Time.time - start < timeout)
        {
            yield return null;
        }
        string result = null;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            result = www.text;
        }
        www.Dispose();
        if (callback != null)
        {
            callback(result);
        }
    }
}
