// Stand-in for NGUI's EventDelegate: a callback that NGUI components (tweens, a slider's onChange) call; either
// given in code, or as the inspector holds it, a target component and the name of its method (sent to the
// target's object, as Unity's SendMessage does).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public MonoBehaviour target { get; set; }

    public string methodName { get; set; }

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
        else if (target != null)
        {
            target.SendMessage(methodName);
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
        }
    }
}
