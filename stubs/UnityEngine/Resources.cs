// Stand-in for UnityEngine.Resources: loads by path from the Resources folder beside the program (the
// game's src/Resources). A GameObject is a prefab: its view there, or the component that the path's last
// part names. A ScriptableObject's serialized fields are read from <path>.json. Art and sound have no
// files here: they are blank placeholders named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new UnityFieldsResolver() };

        internal static string FilePath(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            // The untyped load looks only for a prefab in this stub, whereas Unity's returns
            // whatever asset of any type is found at the path.
            return Load(path, typeof(GameObject));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (s_Assets.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (!File.Exists(FilePath(path)) && SceneLoader.FindComponentType(name) == null)
                {
                    return null;
                }
                asset = new GameObject(name, true) { m_PrefabPath = path };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(FilePath(path)))
                {
                    return null;
                }
                asset = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(FilePath(path)), asset, s_Settings);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = name;
            s_Assets[key] = asset;
            return asset;
        }

        /// <summary>
        /// This stub does nothing and returns nothing; Unity's frees assets that nothing references
        /// any more and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        // Unity's serializer: fields only, public or [SerializeField], not [NonSerialized].
        private sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false)))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
