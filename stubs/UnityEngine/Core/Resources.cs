// Stand-in for UnityEngine.Resources: loads text, silent clips, prefabs and ScriptableObjects from the output's Resources folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        // Assets loaded before a reset belong to the last run: destroyed, so statics that cached them (== null) load anew.
        internal static void Clear()
        {
            foreach (Object asset in _cache.Values)
                asset._destroyed = true;
            _cache.Clear();
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only .json, .txt and .wav files are found, tried in that order; Unity also loads
            // textures, other audio formats and more.
            string ext = new[] { ".json", ".txt", ".wav" }.FirstOrDefault(e => File.Exists(file + e));
            if (ext == null)
                return null;
            file += ext;
            bool component = typeof(Component).IsAssignableFrom(type);
            JObject json = null;
            string kind = ext == ".wav" ? "clip" : ext == ".txt" || type == typeof(TextAsset) ? "text"
                : type == typeof(GameObject) || component ? "prefab" : type != typeof(Object) ? "asset" : null;
            if (kind == null)
            {
                json = JToken.Parse(File.ReadAllText(file)) as JObject;
                kind = json?["type"] != null ? "asset" : json?["components"] != null || json?["children"] != null ? "prefab" : "text";
            }
            string key = path + "|" + kind;
            if (!_cache.TryGetValue(key, out Object asset))
            {
                json = kind == "prefab" || kind == "asset" ? json ?? JObject.Parse(File.ReadAllText(file)) : null;
                asset = kind == "clip" ? new AudioClip { length = WavLength(File.ReadAllBytes(file)) }
                    : kind == "text" ? new TextAsset(File.ReadAllText(file))
                    : kind == "prefab" ? ReadPrefab(json, path, key) : ReadAsset(json, type, path, key);
                if (asset == null)
                    return null;
                asset.name = asset.name ?? Path.GetFileName(path);
                _cache[key] = asset;
            }
            return component ? ((GameObject)asset).GetComponent(type) : type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Walks the RIFF chunks from byte 12: fmt gives rate and block align, and the data chunk's
        /// size over both gives seconds, e.g. 88200 bytes / 4 / 22050 = 1 s; Unity decodes real
        /// samples instead.
        /// </summary>
        private static float WavLength(byte[] b)
        {
            int rate = 0, align = 1;
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                if (id == "fmt ")
                    (rate, align) = (BitConverter.ToInt32(b, i + 12), Math.Max(1, (int)BitConverter.ToInt16(b, i + 20)));
                else if (id == "data" && rate > 0)
                    return (float)BitConverter.ToInt32(b, i + 4) / align / rate;
            }
            return 0f;
        }

        private static GameObject ReadPrefab(JObject json, string path, string key)
        {
            var parts = new List<KeyValuePair<Component, JObject>>();
            Engine.LoadingAsset++;
            try
            {
                _cache[key] = Build(json, Path.GetFileName(path), parts);
            }
            finally
            {
                Engine.LoadingAsset--;
            }
            foreach (KeyValuePair<Component, JObject> part in parts)
                SetFields(part.Key, part.Value, (GameObject)_cache[key]);
            return (GameObject)_cache[key];
        }

        private static GameObject Build(JObject json, string defaultName, List<KeyValuePair<Component, JObject>> parts)
        {
            var go = new GameObject((string)json["name"] ?? defaultName) { tag = (string)json["tag"] ?? "Untagged" };
            go._activeSelf = (bool?)json["active"] ?? true;
            Transform t = go.transform;
            t.localPosition = json["position"] == null ? t.localPosition : (Vector3)Value(json["position"], typeof(Vector3), go);
            t.localScale = json["scale"] == null ? t.localScale : (Vector3)Value(json["scale"], typeof(Vector3), go);
            var rot = json["rotation"] as JArray;
            t.localRotation = rot == null ? t.localRotation : rot.Count == 4 ? (Quaternion)Value(rot, typeof(Quaternion), go)
                : Quaternion.Euler((float)rot[0], (float)rot[1], (float)rot[2]);
            var claimed = new HashSet<Component>();
            foreach (JObject c in json["components"]?.OfType<JObject>() ?? new JObject[0])
            {
                Type type = FindType((string)c["type"]);
                if (type == null)
                {
                    Debug.LogError("Resources: unknown component type " + c["type"]);
                    continue;
                }
                Component comp = go._components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
                claimed.Add(comp);
                if (comp is Behaviour b)
                    b._enabled = (bool?)c["enabled"] ?? true;
                parts.Add(new KeyValuePair<Component, JObject>(comp, c));
            }
            foreach (JObject child in json["children"]?.OfType<JObject>() ?? new JObject[0])
                Build(child, "GameObject", parts).transform.SetParent(t, false);
            return go;
        }

        private static Object ReadAsset(JObject json, Type type, string path, string key)
        {
            Type actual = json["type"] != null ? FindType((string)json["type"]) : type;
            if (actual == null || actual.IsAbstract || !type.IsAssignableFrom(actual))
            {
                Debug.LogError("Resources: cannot load " + path + " as " + type.Name);
                return null;
            }
            var asset = (Object)Activator.CreateInstance(actual, true);
            asset.name = Path.GetFileName(path);
            _cache[key] = asset;
            SetFields(asset, json, null);
            Engine.Call(asset, "Awake");
            Engine.Call(asset, "OnEnable");
            return asset;
        }

        private static void SetFields(object target, JObject json, GameObject root)
        {
            Type type = target.GetType();
            foreach (JProperty p in json.Properties().Where(p => p.Name != "type" && p.Name != "enabled"))
            {
                FieldInfo f = Cloner.SerializedFields(type).FirstOrDefault(x => x.Name == p.Name);
                // Public writable properties are filled too when no serialized field matches,
                // which Unity's own deserialization never does.
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null)
                    f.SetValue(target, Value(p.Value, f.FieldType, root));
                else if (prop != null && prop.CanWrite)
                    prop.SetValue(target, Value(p.Value, prop.PropertyType, root));
                else
                    Debug.LogWarning("Resources: " + type.Name + " has no serialized field " + p.Name);
            }
        }

        private static object Value(JToken token, Type type, GameObject root)
        {
            string s = token.Type == JTokenType.String ? (string)token : null;
            if (token.Type == JTokenType.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (s != null && (s.StartsWith("#") || s.StartsWith("@")) && (typeof(Object).IsAssignableFrom(type) || type.IsInterface))
            {
                bool prefab = typeof(Component).IsAssignableFrom(type) || type.IsInterface;
                if (s.StartsWith("@"))
                    return prefab ? Pick(Load(s.Substring(1), typeof(GameObject)) as GameObject, type) : Load(s.Substring(1), type);
                Transform target = s.Length == 1 ? root?.transform : root?.transform.Find(s.Substring(1));
                if (target == null)
                    Debug.LogWarning("Resources: no object " + s + " in " + root?.name);
                return Pick(target?.gameObject, type);
            }
            if (type.IsEnum)
                return s != null ? Enum.Parse(type, s) : Enum.ToObject(type, (long)token);
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = token.Select(x => Value(x, item, root)).ToArray();
                var list = (IList)(type.IsArray ? Array.CreateInstance(item, items.Length) : Activator.CreateInstance(type));
                for (int i = 0; i < items.Length; i++)
                {
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                }
                return list;
            }
            if (token is JArray values && type.IsValueType && !type.IsPrimitive)
            {
                ConstructorInfo ctor = type.GetConstructors().First(c => c.GetParameters().Length == values.Count);
                return ctor.Invoke(ctor.GetParameters().Select((p, i) => values[i].ToObject(p.ParameterType)).ToArray());
            }
            if (!(token is JObject obj) || typeof(Object).IsAssignableFrom(type))
                return token.ToObject(type);
            object made = Activator.CreateInstance(type, true);
            SetFields(made, obj, root);
            return made;
        }

        private static object Pick(GameObject go, Type type) => go == null ? null
            : type == typeof(GameObject) || type == typeof(Object) ? go : type == typeof(Transform) ? go.transform : (object)go.GetComponent(type);

        internal static Type FindType(string name)
        {
            if (name == null || _types.TryGetValue(name, out Type found))
                return name == null ? null : _types[name];
            found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf).Where(t => t.FullName == name || t.Name == name)
                .OrderBy(t => t.FullName == name ? 0 : 1).ThenBy(t => typeof(Object).IsAssignableFrom(t) ? 0 : 1).FirstOrDefault();
            if (found != null)
                _types[name] = found;
            return found;
        }

        private static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
