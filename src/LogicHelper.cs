/*
 * Runs an action after one frame, after a number of seconds or once a condition holds, by starting
 * a coroutine on one hidden GameObject. That object is created on first use and survives scene
 * loads, so delayed actions keep running across scenes.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 延时执行：下一帧、若干秒后、条件满足时（用一个常驻物体跑协程）
/// </summary>
public class LogicHelper : MonoBehaviour
{
    private static LogicHelper s_Runner;

    private static LogicHelper Runner
    {
        get
        {
            // Unity's null check also treats a destroyed runner as null, so a new one is created.
            if (s_Runner == null)
            {
                GameObject go = new GameObject("LogicHelper");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<LogicHelper>();
            }
            return s_Runner;
        }
    }

    public static void WaitOneFrame(Action action)
    {
        Runner.StartCoroutine(Run(null, action));
    }

    public static void WaitForSeconds(Action action, float seconds)
    {
        // Unity's WaitForSeconds counts scaled game time.
        Runner.StartCoroutine(Run(new WaitForSeconds(seconds), action));
    }

    public static void WaitUntil(Func<bool> condition, Action action)
    {
        Runner.StartCoroutine(Run(new WaitUntil(condition), action));
    }

    private static IEnumerator Run(object wait, Action action)
    {
        // Yielding null waits exactly one frame.
        yield return wait;
        action();
    }
}
