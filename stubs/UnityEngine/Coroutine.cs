// Stand-in for UnityEngine.Coroutine: a running coroutine. It steps its enumerator once per frame, or when
// what it waits on (seconds on the virtual clock, a nested coroutine, a WWW request, a condition) is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;

        internal readonly IEnumerator m_Root;

        internal string m_MethodName;

        internal bool m_Done;

        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();

        private object m_Waiting;

        private float m_WaitUntil;

        private int m_LastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        private bool Ready()
        {
            object w = m_Waiting;
            if (w is WaitForSeconds)
            {
                return Time.time >= m_WaitUntil;
            }
            if (w is Coroutine co)
            {
                return co.m_Done;
            }
            if (w is WWW www)
            {
                www.WaitDone();
                return true;
            }
            if (w is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            // Any other value, such as WaitForEndOfFrame, resumes at this stub's next frame; Unity
            // resumes that one at the end of the same frame.
            return true;
        }

        internal void Tick()
        {
            if (m_Done)
            {
                return;
            }
            if (m_Owner == null)
            {
                m_Done = true;
                return;
            }
            if (m_LastFrame == EngineLoop.s_Frame || !Ready())
            {
                return;
            }
            m_LastFrame = EngineLoop.s_Frame;
            m_Waiting = null;
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    // With EngineLoop.RethrowExceptions set, the exception leaves Tick instead of
                    // only being logged as Unity does.
                    m_Done = true;
                    EngineLoop.Fail(e);
                    return;
                }
                if (m_Done)
                {
                    return;
                }
                if (!more)
                {
                    m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Waiting = current;
                if (current is WaitForSeconds ws)
                {
                    m_WaitUntil = Time.time + ws.m_Seconds;
                }
                return;
            }
            m_Done = true;
        }
    }
}
