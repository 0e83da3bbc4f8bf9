// Not a Unity class: the part of the engine stand-in that plays Unity's player loop. It keeps the scene's
// root objects, calls the message methods (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) the way
// Unity does, runs coroutines and Invoke calls, and advances the virtual clock that Time reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();

        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        private static readonly List<Coroutine> s_Routines = new List<Coroutine>();

        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // The length of one frame on the virtual clock.
        public static float FrameSeconds = 1f / 30f;

        // Tests set this so that an exception in game code fails them instead of being logged as Unity does.
        public static bool RethrowExceptions;

        // Called after a scene was loaded with its name: the host creates that scene's objects here.
        public static Action<string> SceneLoaded;

        internal static float s_Time;

        internal static int s_Frame;

        // A scene that Application.LoadLevel asked for: loaded at the end of the frame.
        internal static string s_PendingScene;

        public static GameObject[] Roots
        {
            get { return s_Roots.ToArray(); }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        // Runs one frame: Start for new behaviours, Update, coroutines, Invoke calls, LateUpdate, due destroys.
        public static void Step()
        {
            s_Time += FrameSeconds;
            s_Frame++;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    Call(mb, "Start", null);
                }
            }
            CallAll("Update");
            foreach (Coroutine co in s_Routines.ToArray())
            {
                co.Tick();
            }
            s_Routines.RemoveAll(co => co.m_Done);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                mb.RunDueInvokes(s_Time);
            }
            CallAll("LateUpdate");
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value <= s_Time)
                {
                    s_Destroys.Remove(d);
                    Object.DestroyImmediate(d.Key);
                }
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene);
            }
        }

        // Runs frames until the virtual clock has advanced by the given seconds.
        public static void Run(float seconds)
        {
            float end = s_Time + seconds;
            do
            {
                Step();
            }
            while (s_Time < end);
        }

        // Unity's scene change: every root object not kept by DontDestroyOnLoad goes, then the new scene's objects come.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Roots)
            {
                if (!go.m_DontDestroyOnLoad)
                {
                    Object.DestroyImmediate(go);
                }
            }
            Application.s_LoadedLevelName = sceneName;
            if (SceneLoaded != null)
            {
                SceneLoaded(sceneName);
            }
        }

        // Ends everything and sets the clock back to zero (a new run of the game).
        public static void Reset()
        {
            foreach (GameObject go in Roots)
            {
                Object.DestroyImmediate(go);
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Routines.Clear();
            s_Destroys.Clear();
            s_Time = 0f;
            s_Frame = 0;
            s_PendingScene = null;
            SceneLoaded = null;
            Application.s_LoadedLevelName = null;
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    Call(mb, method, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Awoken)
            {
                return;
            }
            mb.m_Awoken = true;
            s_Behaviours.Add(mb);
            Call(mb, "Awake", null);
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_Destroyed)
            {
                Call(mb, "OnEnable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                if (active)
                {
                    if (!mb.m_Awoken)
                    {
                        Awaken(mb);
                    }
                    else if (mb.enabled)
                    {
                        Call(mb, "OnEnable", null);
                    }
                }
                else if (mb.m_Awoken)
                {
                    if (mb.enabled)
                    {
                        Call(mb, "OnDisable", null);
                    }
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    ActiveChanged(child.gameObject, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                Awaken(mb);
            }
            else
            {
                Call(mb, enabled ? "OnEnable" : "OnDisable", null);
            }
        }

        internal static void Destroying(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.m_Awoken)
            {
                return;
            }
            if (mb.isActiveAndEnabled)
            {
                Call(mb, "OnDisable", null);
            }
            Call(mb, "OnDestroy", null);
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            s_Behaviours.Remove(mb);
        }

        internal static void AddRoutine(Coroutine co)
        {
            s_Routines.Add(co);
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Routines)
            {
                if (match(co))
                {
                    co.m_Done = true;
                }
            }
        }

        // Calls a message method by name as Unity does (private ones too, and those of base classes).
        // A method that returns IEnumerator is started as a coroutine. Returns whether the method exists.
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
                return true;
            }
            if (result is IEnumerator routine)
            {
                mb.StartCoroutine(routine);
            }
            return true;
        }

        // Unity logs an exception thrown by a script and goes on; tests ask for it to be thrown.
        internal static void Fail(Exception e)
        {
            if (RethrowExceptions)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
            }
            Debug.LogException(e);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[key] = found;
            return found;
        }
    }
}
