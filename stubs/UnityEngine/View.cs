// Not a Unity class: the view of a prefab, read from Resources/<path>.json, for what a blank object cannot
// give. "component" names the class on the prefab's root object (default: the path's last part); "fields"
// places object fields at paths below the component's own object ("." is the object itself; a list of
// paths for an array or list field): "field" for the root's component, "Class.field" for a component of
// that class anywhere in the prefab. "objects" adds components at paths below the root and "inactive"
// lists paths whose objects start inactive. "values" sets data fields (numbers, strings, lists) the same way
// as "fields" names them, as a prefab holds them; "path/Class.field" for the component at that path only; an
// object inside them (an EventDelegate's "target") is given by its path.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class View
    {
        public string component;

        public Dictionary<string, object> fields;

        public Dictionary<string, string[]> objects;

        public string[] inactive;

        public Dictionary<string, JToken> values;

        internal static View Load(string path)
        {
            string file = Resources.FilePath(path);
            if (!File.Exists(file))
            {
                return null;
            }
            JObject json = JObject.Parse(File.ReadAllText(file));
            View view = new View();
            view.component = (string)json["component"];
            view.objects = json["objects"]?.ToObject<Dictionary<string, string[]>>();
            view.inactive = json["inactive"]?.ToObject<string[]>();
            view.values = json["values"]?.ToObject<Dictionary<string, JToken>>();
            if (json["fields"] is JObject fields)
            {
                view.fields = new Dictionary<string, object>();
                foreach (KeyValuePair<string, JToken> f in fields)
                {
                    view.fields[f.Key] = f.Value is JArray a ? (object)a.ToObject<List<string>>() : (string)f.Value;
                }
            }
            return view;
        }
    }
}
