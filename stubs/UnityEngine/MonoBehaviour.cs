// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts, with coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;

        internal bool m_Started;

        private readonly List<KeyValuePair<string, float>> m_Invokes = new List<KeyValuePair<string, float>>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            EngineLoop.AddRoutine(co);
            co.Tick();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no matching method gives a NullReferenceException here, unlike Unity,
            // which logs that the coroutine couldn't be started and goes on; the overload below
            // that takes a value does the same.
            IEnumerator routine = (IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, null);
            Coroutine co = StartCoroutine(routine);
            co.m_MethodName = methodName;
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = (IEnumerator)EngineLoop.FindMethod(GetType(), methodName).Invoke(this, new[] { value });
            Coroutine co = StartCoroutine(routine);
            co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopRoutines(co => co == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopRoutines(co => co.m_Root == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopRoutines(co => co.m_Owner == this && co.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopRoutines(co => co.m_Owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke()
        {
            m_Invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            m_Invokes.RemoveAll(i => i.Key == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return m_Invokes.Exists(i => i.Key == methodName);
        }

        internal void RunDueInvokes(float now)
        {
            foreach (KeyValuePair<string, float> i in m_Invokes.ToArray())
            {
                if (i.Value <= now && m_Invokes.Remove(i) && isActiveAndEnabled)
                {
                    EngineLoop.Call(this, i.Key, null);
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
