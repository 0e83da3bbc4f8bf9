// Not a Unity class: the part of the engine stand-in that plays Unity's scene and prefab loading. No scene or
// prefab file exists here, so a component's serialized fields are filled the way a loaded prefab would have
// them: an object or component field that is null gets a blank child object named after the field (or placed
// where the prefab's view in Resources says), strings become "", arrays and lists empty ones, serializable
// classes new instances. Instantiate copies serialized fields as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        // The view of the prefab being built: it places the root component's fields.
        private static View s_View;

        private static GameObject s_ViewRoot;

        private static Dictionary<string, Type> s_Types;

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeFieldAttribute>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType || t.IsInterface)
            {
                return false;
            }
            return t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static void FillSerializedFields(Component c)
        {
            if (c is Transform)
            {
                return;
            }
            bool inView = s_View != null && c.transform.IsChildOf(s_ViewRoot.transform);
            bool isRoot = c.gameObject == s_ViewRoot;
            string at = inView && !isRoot ? PathBelow(s_ViewRoot.transform, c.transform) + "/" : null;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                object value = f.GetValue(c);
                Type t = f.FieldType;
                Newtonsoft.Json.Linq.JToken data = null;
                if (inView && s_View.values != null && (at != null && s_View.values.TryGetValue(at + c.GetType().Name + "." + f.Name, out data) || s_View.values.TryGetValue(c.GetType().Name + "." + f.Name, out data) || isRoot && s_View.values.TryGetValue(f.Name, out data)))
                {
                    f.SetValue(c, data.ToObject(t, s_ValueSerializer));
                    continue;
                }
                object path = null;
                if (inView && s_View.fields != null && !s_View.fields.TryGetValue(c.GetType().Name + "." + f.Name, out path) && isRoot)
                {
                    s_View.fields.TryGetValue(f.Name, out path);
                }
                if (value != null && path == null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (IsObjectType(t))
                {
                    // Unity leaves an unassigned object reference null, but here Resolve always
                    // supplies an object, either one found or one newly made, so game code reading
                    // such a field never meets null.
                    f.SetValue(c, Resolve(c, t, path as string ?? f.Name, path != null));
                }
                else if (t.IsArray)
                {
                    IList paths = path as IList;
                    Array array = Array.CreateInstance(t.GetElementType(), paths == null ? 0 : paths.Count);
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Resolve(c, t.GetElementType(), (string)paths[i], true), i);
                    }
                    f.SetValue(c, array);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(t);
                    if (path is IList paths)
                    {
                        foreach (object p in paths)
                        {
                            list.Add(Resolve(c, t.GetGenericArguments()[0], (string)p, true));
                        }
                    }
                    f.SetValue(c, list);
                }
                else if (!t.IsValueType && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        // Reads a view's values, with objects given by their paths (PathConverter).
        private static readonly Newtonsoft.Json.JsonSerializer s_ValueSerializer = Newtonsoft.Json.JsonSerializer.Create(new Newtonsoft.Json.JsonSerializerSettings { Converters = { new PathConverter() } });

        // An object inside a view's values (an EventDelegate's target) is given by its path below the prefab's root.
        private sealed class PathConverter : Newtonsoft.Json.JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return IsObjectType(objectType);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                GameObject go = FindOrCreate(s_ViewRoot.transform, (string)reader.Value);
                return objectType == typeof(GameObject) ? go : go.GetComponent(objectType);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        private static string PathBelow(Transform root, Transform t)
        {
            return t.parent == root ? t.name : PathBelow(root, t.parent) + "/" + t.name;
        }

        private static bool IsObjectType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        // The object for a field: the object at the view's path below the component's own object, else an
        // enclosing object's component of that type, else a blank child named after the field; with the
        // component added.
        private static object Resolve(Component owner, Type type, string path, bool fromView)
        {
            if (!IsObjectType(type))
            {
                return null;
            }
            if (type != typeof(GameObject) && type != typeof(Transform))
            {
                for (Transform p = owner.transform.parent; p != null && !fromView; p = p.parent)
                {
                    Component found = p.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
                if (type.IsAbstract || type.ContainsGenericParameters)
                {
                    return null;
                }
            }
            GameObject go = FindOrCreate(owner.transform, path);
            if (type == typeof(GameObject))
            {
                return go;
            }
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        // A view's paths start at the prefab's root; "." is the root itself.
        internal static GameObject FindOrCreate(Transform root, string path)
        {
            if (path == ".")
            {
                return root.gameObject;
            }
            Transform t = root;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t);
                }
                t = next;
            }
            return t.gameObject;
        }

        // Builds a prefab's object from its Resources path: the view's component (else the class named by the
        // path's last part) with its fields placed by the view, and the view's extra objects.
        internal static GameObject Build(string path, Transform parent)
        {
            View view = View.Load(path);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type type = FindComponentType(view != null && view.component != null ? view.component : name);
            GameObject go = new GameObject(name, true);
            go.m_PrefabPath = path;
            View outerView = s_View;
            GameObject outerRoot = s_ViewRoot;
            s_View = view;
            s_ViewRoot = go;
            try
            {
                if (view != null && view.objects != null)
                {
                    foreach (KeyValuePair<string, string[]> o in view.objects)
                    {
                        GameObject child = FindOrCreate(go.transform, o.Key);
                        foreach (string component in o.Value)
                        {
                            child.AddComponent(FindComponentType(component) ?? throw new InvalidOperationException("view " + path + ": no component " + component));
                        }
                    }
                }
                if (type != null)
                {
                    go.AddComponent(type);
                }
            }
            finally
            {
                s_View = outerView;
                s_ViewRoot = outerRoot;
            }
            if (view != null && view.inactive != null)
            {
                foreach (string p in view.inactive)
                {
                    go.transform.Find(p).gameObject.m_ActiveSelf = false;
                }
            }
            Place(go, parent);
            return go;
        }

        // Puts a built object into the scene under the parent and wakes its components.
        private static void Place(GameObject go, Transform parent)
        {
            go.m_IsPrefab = false;
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            else
            {
                EngineLoop.AddRoot(go);
            }
            if (go.activeInHierarchy)
            {
                EngineLoop.ActiveChanged(go, true);
            }
        }

        // A component class by name, from the game's scripts (Assembly-CSharp, loaded here as Unity loads it)
        // or the engine and plug-in stand-ins.
        internal static Type FindComponentType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                Assembly game = Assembly.Load("Assembly-CSharp");
                foreach (AssemblyName referenced in game.GetReferencedAssemblies())
                {
                    Assembly.Load(referenced);
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in a.IsDynamic ? Type.EmptyTypes : a.GetExportedTypes())
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        {
                            s_Types[t.Name] = t;
                        }
                    }
                }
            }
            Type found;
            return s_Types.TryGetValue(name, out found) ? found : null;
        }

        // Unity's Instantiate: a prefab is built anew from its path; a scene object is copied with its
        // children and serialized fields, references inside the copied tree pointing at the copies.
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            // Unity's Instantiate copies the prefab as it stands, including changes made to it
            // after loading. This rebuilds the prefab from its Resources path instead, so changes
            // made since the prefab object was built do not reach the copy.
            if (source.m_IsPrefab && source.m_PrefabPath != null)
            {
                GameObject built = Build(source.m_PrefabPath, parent);
                built.name = source.name + "(Clone)";
                return built;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    foreach (FieldInfo f in SerializedFields(c.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
                    }
                }
            }
            // Only local position and scale are carried over, both here and for each child in
            // CopyTree, while Unity's copy keeps each transform's rotation as well.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            Place(copy, parent);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
                componentCopy.Attach(copy);
                copy.m_Components.Add(componentCopy);
                map[c] = componentCopy;
                if (c is Behaviour b && !b.enabled)
                {
                    ((Behaviour)componentCopy).SetEnabledQuietly(false);
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localScale = child.localScale;
                childCopy.transform.SetParent(copy.transform);
                childCopy.m_IsPrefab = false;
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A serializable class instance comes back as the same reference, so the source and
            // the copy share it. Unity serializes such instances inline, which gives the copy its
            // own instance.
            return value;
        }
    }
}
