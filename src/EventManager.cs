/*
 * Keeps one combined delegate per event name. Adding combines a handler into it; removing takes
 * the handler out and drops the key once none is left; dispatching invokes every handler for that
 * name with a new InfoEventArgs. Dispatching a name that has no listeners does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 按名字分发的游戏事件（如 "MOE_PLAYER_STEP" 玩家走了一步、"MOE_SET_AREA" 进入区域）
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<string, EventHandler<InfoEventArgs>> m_Listeners = new Dictionary<string, EventHandler<InfoEventArgs>>();

    public static void AddEventListener(string eventName, EventHandler<InfoEventArgs> handler)
    {
        EventHandler<InfoEventArgs> current;
        m_Listeners.TryGetValue(eventName, out current);
        // With no entry, current is null and null + handler is just handler; adding the same
        // handler twice makes it run twice per dispatch.
        m_Listeners[eventName] = current + handler;
    }

    public static void RemoveEventListener(string eventName, EventHandler<InfoEventArgs> handler)
    {
        EventHandler<InfoEventArgs> current;
        if (m_Listeners.TryGetValue(eventName, out current))
        {
            // Takes out the most recently added occurrence of handler; a handler that was never
            // added leaves the entry unchanged.
            current -= handler;
            if (current == null)
            {
                m_Listeners.Remove(eventName);
            }
            else
            {
                m_Listeners[eventName] = current;
            }
        }
    }

    public static void DispatchEvent(string eventName, object sender, object info = null)
    {
        EventHandler<InfoEventArgs> handler;
        if (m_Listeners.TryGetValue(eventName, out handler))
        {
            // Handlers run in the order they were added.
            handler(sender, new InfoEventArgs(eventName, info));
        }
    }
}
