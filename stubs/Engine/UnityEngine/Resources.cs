// Stand-in for the Unity engine (UnityEngine.Resources): text assets and JSON prefab files, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, string> files;
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void ClearCache()
        {
            files = null;
            prefabs.Clear();
            placeholders.Clear();
        }

        static string FindFile(string path, string extension)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>();
                string root = Host.ResourcesRoot;
                if (root != null && Directory.Exists(root))
                {
                    foreach (string f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                    {
                        files[Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant()] = f;
                    }
                }
            }
            return files.TryGetValue((path + extension).Replace('\\', '/').ToLowerInvariant(), out string file) ? file : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                // Only .json and .txt files are looked up as text here, whereas Unity also makes a
                // TextAsset from other extensions such as .bytes, .csv and .xml.
                string file = FindFile(path, ".json") ?? FindFile(path, ".txt");
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (type == typeof(Object))
            {
                // Unity returns the first asset of any type found at the path; this stub tries
                // only a prefab and then a text file, so anything else gives null.
                return LoadPrefab(path) ?? Load(path, typeof(TextAsset));
            }
            if (type == typeof(GameObject))
            {
                return LoadPrefab(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return LoadPrefab(path)?.GetComponent(type);
            }
            // For any other Object type the stub reads no file and never returns null. It makes a
            // blank instance named after the last path segment and gives back that same instance
            // for the same type and path. Unity returns null when no asset exists at the path.
            if (!placeholders.TryGetValue((type, path), out Object o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[(type, path)] = o;
            }
            return o;
        }

        static GameObject LoadPrefab(string path)
        {
            string key = path.ToLowerInvariant();
            if (prefabs.TryGetValue(key, out GameObject go))
            {
                return go;
            }
            string file = FindFile(path, ".prefab");
            if (file == null)
            {
                return null;
            }
            // Prefabs here are JSON text with comments and trailing commas allowed, not Unity's
            // serialized prefab format.
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            JsonObject json = JsonNode.Parse(File.ReadAllText(file), null, options).AsObject();
            bool wasAsset = Host.AssetMode;
            Host.AssetMode = true;
            Host.defer++;
            try
            {
                var pending = new List<(object, JsonObject)>();
                go = Build(json, null, pending);
                prefabs[key] = go;
                foreach ((object target, JsonObject members) in pending)
                {
                    SetMembers(target, members, go);
                }
            }
            finally
            {
                Host.defer--;
                Host.AssetMode = wasAsset;
            }
            return go;
        }

        static GameObject Build(JsonObject o, Transform parent, List<(object, JsonObject)> pending)
        {
            var go = new GameObject((string)o["name"] ?? "GameObject", o["rect"] != null && (bool)o["rect"]);
            go.tag = (string)o["tag"] ?? "Untagged";
            go.layer = o["layer"] != null ? (int)o["layer"] : 0;
            go.SetActiveSilently(o["active"] == null || (bool)o["active"]);
            Transform t = go.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            t.localPosition = o["position"] != null ? (Vector3)Convert(o["position"], typeof(Vector3), null) : Vector3.zero;
            t.localEulerAngles = o["euler"] != null ? (Vector3)Convert(o["euler"], typeof(Vector3), null) : Vector3.zero;
            t.localScale = o["scale"] != null ? (Vector3)Convert(o["scale"], typeof(Vector3), null) : Vector3.one;
            var configured = new HashSet<Component>();
            foreach (JsonNode node in o["components"]?.AsArray() ?? new JsonArray())
            {
                Type type = ResolveType((string)node["type"]);
                Component c = go.components.FirstOrDefault(x => x.GetType() == type && !configured.Contains(x)) ?? go.AddComponent(type);
                configured.Add(c);
                pending.Add((c, node.AsObject()));
            }
            foreach (JsonNode child in o["children"]?.AsArray() ?? new JsonArray())
            {
                Build(child.AsObject(), t, pending);
            }
            return go;
        }

        static Type ResolveType(string name)
        {
            if (!types.TryGetValue(name, out Type found))
            {
                foreach (Assembly a in new[] { typeof(Object).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()))
                {
                    Type[] all;
                    try
                    {
                        all = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types.Where(x => x != null).ToArray();
                    }
                    found = all.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                    if (found != null)
                    {
                        break;
                    }
                }
                types[name] = found ?? throw new ArgumentException("Prefab component type not found: " + name);
            }
            return found;
        }

        static void SetMembers(object target, JsonObject members, GameObject root)
        {
            Type type = target.GetType();
            foreach (KeyValuePair<string, JsonNode> p in members)
            {
                if (p.Key == "type")
                {
                    continue;
                }
                FieldInfo f = Array.Find(Host.SerializedFields(type), x => x.Name == p.Key);
                PropertyInfo prop = f == null ? type.GetProperty(p.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                }
                else if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
                }
                else
                {
                    Debug.LogWarning("Prefab member not found: " + type.Name + "." + p.Key);
                }
            }
        }

        static object Convert(JsonNode node, Type t, GameObject root)
        {
            if (node == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum)
            {
                return JsonUtility.Scalar(node, t);
            }
            if (node is JsonArray a && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Keyframe)))
            {
                float[] f = a.Select(n => n.GetValue<float>()).ToArray();
                float F(int i, float def) => i < f.Length ? f[i] : def;
                if (t == typeof(Vector2))
                {
                    return new Vector2(F(0, 0f), F(1, 0f));
                }
                if (t == typeof(Vector3))
                {
                    return new Vector3(F(0, 0f), F(1, 0f), F(2, 0f));
                }
                if (t == typeof(Vector4))
                {
                    return new Vector4(F(0, 0f), F(1, 0f), F(2, 0f), F(3, 0f));
                }
                if (t == typeof(Color))
                {
                    return new Color(F(0, 0f), F(1, 0f), F(2, 0f), F(3, 1f));
                }
                return new Keyframe(F(0, 0f), F(1, 0f), F(2, 0f), F(3, 0f));
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Reference((string)node, t, root);
            }
            if (node is JsonArray items)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return JsonUtility.MakeList(t, e, items.Select(n => Convert(n, e, root)).ToList());
            }
            object inst = Host.NewInstance(t);
            SetMembers(inst, node.AsObject(), root);
            return inst;
        }

        // "#path" points into the same prefab ("#" = its root); other strings load an asset at that path.
        static Object Reference(string s, Type t, GameObject root)
        {
            GameObject go;
            if (s.StartsWith("#"))
            {
                string rest = s.Substring(1).TrimStart('/');
                go = rest.Length == 0 ? root : root.transform.Find(rest)?.gameObject;
                if (go == null)
                {
                    Debug.LogWarning("Prefab reference not found: " + s);
                }
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                go = LoadPrefab(s);
            }
            else
            {
                return Load(s, t);
            }
            if (go == null || t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(t);
        }
    }
}
