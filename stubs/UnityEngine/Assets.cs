// Stand-in for Unity's assets: Resources.Load, prefabs (read from the JSON views in Resources/ and
// cloned by Instantiate), blank art (Sprite, Material, AudioClip, Mesh: a cube), AudioSource and
// PlayerPrefs (kept in a file that the host names, as a phone keeps them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Mesh : Object
    {
        /// <summary>
        /// Plain fields hand out the array itself, while Unity's vertices and triangles properties
        /// return a copy on each read.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        /// <summary>The unit cube, the placeholder for every mesh of the views.</summary>
        internal static Mesh Cube()
        {
            Mesh m = new Mesh();
            m.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)).ToArray();
            m.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            return m;
        }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// Reading this gives the stored mesh, which is shared, through the Resources cache, with
        /// every object that names the same mesh. Unity's mesh getter instead gives the filter its
        /// own copy on first read, and a new empty mesh when none is set.
        /// </summary>
        public Mesh mesh;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        /// <summary>
        /// Both are empty, so no clip plays and no playing state is kept, unlike Unity's
        /// AudioSource.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        /// <summary>Keeps the values in that file from now on (null: in memory only) and reads what it holds.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                values[kv[0]] = int.Parse(kv[1]);
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>Written through at once, as a phone may stop the game at any time.</summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        /// <summary>A GameObject is the prefab Resources/NAME.json; other assets are blank placeholders.</summary>
        public static T Load<T>(string path) where T : Object => (T)Load(typeof(T), path);

        internal static Object Load(Type type, string path)
        {
            if (loaded.TryGetValue((type, path), out Object asset)) return asset;
            if (type == typeof(GameObject))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                asset = File.Exists(file) ? Prefabs.Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement) : null;
            }
            else
            {
                // Any other type is made on request, so a path with no asset still gives a
                // placeholder here, where Unity's Resources.Load gives null.
                asset = type == typeof(Mesh) ? Mesh.Cube() : (Object)Activator.CreateInstance(type);
                asset.name = path;
            }
            return loaded[(type, path)] = asset;
        }
    }

    /// <summary>Builds prefabs from their JSON and clones them, pointing references inside at the clone.</summary>
    internal static class Prefabs
    {
        internal static bool Building, Cloning;

        // A view: {"name", "active", "layer", "tag", "pos", "rot", "scale", "size" (a RectTransform),
        // "c": [{"type": T, field: value}], "children": [...]}. A field that holds an object names it by its
        // path from the root ("" the root itself), or another prefab by its name; an event is a list of
        // [path, method, argument?].
        internal static GameObject Build(JsonElement json)
        {
            bool was = Building;
            Building = true;
            try
            {
                List<(Component, JsonElement)> fields = new List<(Component, JsonElement)>();
                GameObject root = BuildObject(json, null, fields);
                foreach ((Component c, JsonElement e) in fields)
                    foreach (JsonProperty p in e.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        FieldInfo f = c.GetType().GetField(p.Name);
                        PropertyInfo property = f == null ? c.GetType().GetProperty(p.Name) ?? throw new MissingFieldException(c.GetType().Name, p.Name) : null;
                        if (f != null) f.SetValue(c, Convert(p.Value, f.FieldType, root));
                        else property.SetValue(c, Convert(p.Value, property.PropertyType, root));
                    }
                return root;
            }
            finally { Building = was; }
        }

        static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> fields)
        {
            bool ui = e.TryGetProperty("size", out JsonElement size);
            GameObject go = ui ? new GameObject(e.GetProperty("name").GetString(), typeof(RectTransform)) : new GameObject(e.GetProperty("name").GetString());
            Transform t = go.transform;
            t.SetParent(parent, false);
            if (ui) ((RectTransform)t).sizeDelta = (Vector3)Convert(size, typeof(Vector3), null);
            if (e.TryGetProperty("active", out JsonElement active)) go.SetActive(active.GetBoolean());
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("pos", out JsonElement pos)) t.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
            if (e.TryGetProperty("rot", out JsonElement rot)) t.localRotation = Quaternion.Euler((Vector3)Convert(rot, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out JsonElement scale)) t.localScale = (Vector3)Convert(scale, typeof(Vector3), null);
            if (e.TryGetProperty("c", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                    fields.Add((go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray()) BuildObject(c, t, fields);
            return go;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
            ?? throw new TypeLoadException("No component type " + name);

        static GameObject Find(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                t = t?.children.FirstOrDefault(c => c.go.name == part);
            return t?.go;
        }

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).Concat(new[] { 0f, 0f, 1f }).ToArray();
                return type == typeof(Color) ? new Color(n[0], n[1], n[2], n[3]) : type == typeof(Vector2) ? new Vector2(n[0], n[1]) : (object)new Vector3(n[0], n[1], n[2]);
            }
            if (type.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array a = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], type.GetElementType(), root), i);
                return a;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                UnityEventBase ev = (UnityEventBase)Activator.CreateInstance(type);
                foreach (JsonElement call in v.EnumerateArray())
                {
                    JsonElement[] c = call.EnumerateArray().ToArray();
                    string method = c[1].GetString();
                    GameObject target = Find(root, c[0].GetString());
                    Component owner = target?.components.FirstOrDefault(x => x.GetType().GetMethod(method) != null)
                        ?? throw new MissingMethodException(c[0].GetString(), method);
                    MethodInfo m = owner.GetType().GetMethod(method);
                    object arg = c.Length > 2 ? Convert(c[2], m.GetParameters()[0].ParameterType, root) : null;
                    ev.calls.Add(new PersistentCall { target = owner, method = m, argument = arg });
                }
                return ev;
            }
            if (type == typeof(GameObject)) return Find(root, v.GetString()) ?? Resources.Load<GameObject>(v.GetString());
            if (typeof(Component).IsAssignableFrom(type)) return Find(root, v.GetString())?.GetComponent(type);
            return Resources.Load(type, v.GetString());
        }

        /// <summary>Copies the tree under parent; Awake follows once every field is set.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Cloning = true;
            GameObject copy;
            try
            {
                // The top copy keeps the source's name, while Unity's Instantiate appends (Clone)
                // to it.
                copy = CloneObject(source, parent, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.IsPublic || t.Assembly == typeof(Object).Assembly)
                                f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            }
            finally { Cloning = false; }
            EngineLoop.AwakeTree(copy);
            return copy;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform s = source.transform;
            GameObject go = s is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = go;
            map[s] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = s.localPosition;
            go.transform.localRotation = s.localRotation;
            go.transform.localScale = s.localScale;
            if (s is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            go.SetActive(source.activeSelf);
            go.layer = source.layer;
            go.tag = source.tag;
            foreach (Component c in source.components.Where(c => !(c is Transform))) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in s.children) CloneObject(child.go, go.transform, map);
            return go;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out Object mapped): return mapped;
                case Object[] a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a[i], map), i);
                    return copy;
                case UnityEventBase ev:
                    UnityEventBase e = (UnityEventBase)Activator.CreateInstance(ev.GetType());
                    e.calls.AddRange(ev.calls.Select(c => new PersistentCall { target = (Component)Map(c.target, map), method = c.method, argument = c.argument }));
                    return e;
                // Other values are passed on as they are, so a list or an array of non-Object
                // values is the same instance in source and copy. Unity's Instantiate serializes
                // them and gives the copy its own.
                default: return value;
            }
        }
    }
}
