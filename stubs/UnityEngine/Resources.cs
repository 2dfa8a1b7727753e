// Stands in for the Unity engine API: Resources and TextAsset, reading <AppContext.BaseDirectory>/Resources.
//
// A view (prefab) is Resources/<path>.prefab, a JSON description of one object tree:
//
// { "name": "main_panel", "active": true, "layer": 5, "position": [0,0,0], "scale": [1,1,1],
//   "components": [
//     { "type": "MainViewController",      // simple or full type name, from any loaded assembly (PopStars too)
//       "fields": {
//         "DiamondCount": { "ref": "Top/Diamond" },         // object by path from the view's root ("" or "." = root);
//                                                           // GameObject, Transform or GetComponent of the field's type
//         "Prefab": { "asset": "communal_prefab/need_star" },  // Resources.Load(path, field type)
//         "speed": 3, "title": "x", "flag": true, "mode": "Classic",   // numbers, strings, bools, enums by name or number
//         "offset": [1,2,0],                                // Vector2/3/4, Color, Color32, Quaternion (euler), Rect from arrays
//         "items": [ {"ref":"A"}, {"ref":"B"} ],            // List<T> or T[] of any of these
//         "onClick": [ { "target": "", "component": "MainViewController", "method": "OnClickStoryButton" } ]
//             // an object of a type with a constructor (MonoBehaviour target, string methodName), built with the
//             // component named (else the first MonoBehaviour on the target having that method)
//         "plain": { "a": 1 }                               // any other JSON object: a plain class, its fields set by name
//       } },
//     { "type": "UILabel", "fields": { "text": "hello" } }
//   ],
//   "children": [ { ...same shape... } ] }
//
// "name" defaults to the file name (root) or "GameObject", "active" to true, "layer" to 0; "position"
// and "scale" are local. A field is set by name (any visibility, base classes included), else a settable
// property of that name. Comments (//) are allowed.
// A loaded view is a template outside the scene (no messages run on it) until Instantiate copies it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only these five extensions load as a TextAsset here; Unity also accepts other text
        /// extensions such as .html, .htm, .yaml and .fnt.
        /// </summary>
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(root, path + ".prefab");
            if (File.Exists(file))
            {
                GameObject view = (GameObject)Cached(path, delegate { return LoadView(file); });
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    return view;
                }
                return typeof(Component).IsAssignableFrom(type) ? view.GetComponent(type) : null;
            }
            foreach (string ext in TextExtensions)
            {
                if (File.Exists(Path.Combine(root, path + ext)))
                {
                    if (!type.IsAssignableFrom(typeof(TextAsset)))
                    {
                        return null;
                    }
                    string textFile = Path.Combine(root, path + ext);
                    return Cached(path, delegate { return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(textFile)); });
                }
            }
            // Art with no file: a blank placeholder.
            string name = Path.GetFileName(path);
            // Unity's Resources.Load returns null for a path with no asset, but this stub returns
            // a blank AudioClip, a 1×1 Texture2D or an empty GameObject for the cases below. Each
            // placeholder is cached under its own key, so repeated loads give the same object.
            if (type == typeof(AudioClip) || (type == typeof(Object) && path.StartsWith("sound/", StringComparison.OrdinalIgnoreCase)))
            {
                return Cached(path + "|clip", delegate { return new AudioClip(name, AudioClip.BlankLength); });
            }
            if (type != typeof(Object) && typeof(Texture).IsAssignableFrom(type))
            {
                return Cached(path + "|texture", delegate { return new Texture2D(1, 1) { name = name }; });
            }
            if (type.IsAssignableFrom(typeof(GameObject)) && path.StartsWith("Particle/", StringComparison.OrdinalIgnoreCase))
            {
                return Cached(path + "|particle", delegate { return new GameObject(name, true); });
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cache entries are dropped, so the object stays usable and the next Load of
            // the same path builds a new one. Unity instead frees the asset's data from memory and
            // refuses GameObjects and Components.
            foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>>(cache))
            {
                if (ReferenceEquals(entry.Value, assetToUnload))
                {
                    cache.Remove(entry.Key);
                }
            }
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        private static Object Cached(string key, Func<Object> load)
        {
            Object asset;
            if (!cache.TryGetValue(key, out asset))
            {
                asset = load();
                cache[key] = asset;
            }
            return asset;
        }

        // ---- the view loader ----

        private static GameObject LoadView(string file)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.CommentHandling = JsonCommentHandling.Skip;
            options.AllowTrailingCommas = true;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, fields, file);
                foreach (KeyValuePair<Component, JsonElement> entry in fields)
                {
                    SetMembers(entry.Key, entry.Value, root);
                }
                return root;
            }
        }

        private static GameObject Build(JsonElement e, GameObject parent, List<KeyValuePair<Component, JsonElement>> fields, string file)
        {
            JsonElement v;
            string defaultName = parent == null ? Path.GetFileNameWithoutExtension(file) : "GameObject";
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
            if (parent != null)
            {
                go.transform.Attach(parent.transform);
            }
            go.activeSelfField = !e.TryGetProperty("active", out v) || v.GetBoolean();
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = v.GetInt32();
            }
            if (e.TryGetProperty("position", out v))
            {
                go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            }
            if (e.TryGetProperty("scale", out v))
            {
                go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError(file + ": no component type " + typeName + " (on " + go.name + ")");
                        continue;
                    }
                    Component component = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
                    if (component != go.transform)
                    {
                        go.Attach(component);
                    }
                    JsonElement f;
                    if (c.TryGetProperty("fields", out f))
                    {
                        fields.Add(new KeyValuePair<Component, JsonElement>(component, f));
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement child in v.EnumerateArray())
                {
                    Build(child, go, fields, file);
                }
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            try
            {
                AppDomain.CurrentDomain.Load("PopStars");
            }
            catch (IOException)
            {
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && typeof(Component).IsAssignableFrom(t) && (t.FullName == name || (found == null && t.Name == name)))
                    {
                        found = t;
                    }
                }
            }
            if (found != null)
            {
                types[name] = found;
            }
            return found;
        }

        private static void SetMembers(object target, JsonElement members, GameObject root)
        {
            foreach (JsonProperty p in members.EnumerateObject())
            {
                FieldInfo field = null;
                PropertyInfo property = null;
                for (Type t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
                {
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    field = t.GetField(p.Name, flags);
                    if (field == null)
                    {
                        property = t.GetProperty(p.Name, flags);
                        if (property != null && !property.CanWrite)
                        {
                            property = null;
                        }
                    }
                }
                if (field != null)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, root));
                }
                else if (property != null)
                {
                    property.SetValue(target, Convert(p.Value, property.PropertyType, root));
                }
                else
                {
                    Debug.LogError("view " + root.name + ": " + target.GetType().Name + " has no field " + p.Name);
                }
            }
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return v.GetBoolean();
                case JsonValueKind.Number:
                    if (type.IsEnum)
                    {
                        return Enum.ToObject(type, v.GetInt64());
                    }
                    return System.Convert.ChangeType(v.GetDouble(), type == typeof(object) ? typeof(double) : type, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    if (type.IsEnum)
                    {
                        return Enum.Parse(type, v.GetString(), true);
                    }
                    return type == typeof(string) || type == typeof(object) ? v.GetString() : System.Convert.ChangeType(v.GetString(), type, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    return ConvertArray(v, type, root);
                default:
                    return ConvertObject(v, type, root);
            }
        }

        private static object ConvertArray(JsonElement v, Type type, GameObject root)
        {
            List<float> f = new List<float>();
            if (type.IsValueType)
            {
                foreach (JsonElement n in v.EnumerateArray())
                {
                    f.Add(n.GetSingle());
                }
                while (f.Count < 4)
                {
                    f.Add(f.Count == 3 && (type == typeof(Color) || type == typeof(Color32)) ? (type == typeof(Color) ? 1f : 255f) : 0f);
                }
            }
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
            if (type == typeof(Color32)) return new Color32((byte)f[0], (byte)f[1], (byte)f[2], (byte)f[3]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
            if (type == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);

            bool isArray = type.IsArray;
            Type element = isArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (JsonElement item in v.EnumerateArray())
            {
                list.Add(Convert(item, element, root));
            }
            if (!isArray)
            {
                return list;
            }
            Array array = Array.CreateInstance(element, list.Count);
            list.CopyTo(array, 0);
            return array;
        }

        private static object ConvertObject(JsonElement v, Type type, GameObject root)
        {
            JsonElement p;
            if (v.TryGetProperty("ref", out p))
            {
                return RefTo(Resolve(root, p.GetString()), type);
            }
            if (v.TryGetProperty("asset", out p))
            {
                return Load(p.GetString(), typeof(Object).IsAssignableFrom(type) ? type : null);
            }
            if (v.TryGetProperty("method", out p))
            {
                string method = p.GetString();
                JsonElement t;
                GameObject target = Resolve(root, v.TryGetProperty("target", out t) ? t.GetString() : "");
                string componentName = v.TryGetProperty("component", out t) ? t.GetString() : null;
                MonoBehaviour receiver = null;
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                {
                    Type mt = mb.GetType();
                    if (componentName != null ? mt.Name == componentName || mt.FullName == componentName : HasMethod(mt, method))
                    {
                        receiver = mb;
                        break;
                    }
                }
                if (receiver == null)
                {
                    Debug.LogError("view " + root.name + ": no receiver of " + method + " on " + target.name);
                }
                return type.GetConstructor(new Type[] { typeof(MonoBehaviour), typeof(string) }).Invoke(new object[] { receiver, method });
            }
            object plain = Object.NewPlain(type);
            SetMembers(plain, v, root);
            return plain;
        }

        private static bool HasMethod(Type type, string method)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static GameObject Resolve(GameObject root, string path)
        {
            if (path.Length == 0 || path == ".")
            {
                return root;
            }
            Transform t = root.transform.Find(path);
            if (t == null)
            {
                Debug.LogError("view " + root.name + ": no object at " + path);
                return null;
            }
            return t.gameObject;
        }

        private static object RefTo(GameObject go, Type type)
        {
            if (go == null)
            {
                return null;
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return go;
            }
            return go.GetComponent(type);
        }
    }
}
