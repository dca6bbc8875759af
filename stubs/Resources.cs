// Stand-in for the game engine's Resources folder and its prefab reader (plain text prefabs, blank art), and for PlayerPrefs kept in a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, string> s_files;
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static Dictionary<string, string> Files
        {
            get
            {
                if (s_files == null)
                {
                    string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                    s_files = new Dictionary<string, string>();
                    if (Directory.Exists(root))
                        foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                        {
                            // Files that differ only in extension map to the same key, so only one
                            // of them can be loaded; Unity instead picks among same-named assets
                            // by the requested type.
                            string key = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/').ToLowerInvariant();
                            s_files[key] = file;
                        }
                }
                return s_files;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>The asset at a path under Resources (any case, no extension), the same one each time; missing: null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!Files.TryGetValue(path.ToLowerInvariant(), out string file)) return null;
            if (!s_loaded.TryGetValue(file, out Object asset))
            {
                asset = Read(file);
                asset.name = Path.GetFileNameWithoutExtension(file);
                s_loaded[file] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static Object Read(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // Prefabs are read from the plain text form described on PrefabReader, not from
                // Unity's serialized prefab format.
                case ".prefab": return PrefabReader.Read(File.ReadAllLines(file));
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    // Only the width and height fields of the PNG header are read, so the texture
                    // has a size but no pixels, unlike Unity, which loads the image.
                    return new Texture2D { width = BigEndian(png, 16), height = BigEndian(png, 20) };
                // Fonts, materials and audio clips come back empty, with no glyphs, shader
                // properties or samples, unlike Unity, which loads their data.
                case ".ttf": return new Font { material = new Material { name = Path.GetFileNameWithoutExtension(file) } };
                case ".mat": return new Material();
                case ".wav": return new AudioClip();
                default:
                    byte[] bytes = File.ReadAllBytes(file);
                    return new TextAsset { bytes = bytes, text = Encoding.UTF8.GetString(bytes) };
            }
        }

        static int BigEndian(byte[] data, int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
    }

    /// <summary>
    /// Reads the plain text prefab form: "NAME: Component, Component" a line, two spaces of indent a level,
    /// and "key = value" lines under an object for position, scale, rotation or a component's field.
    /// </summary>
    static class PrefabReader
    {
        internal static GameObject Read(string[] lines)
        {
            var named = new Dictionary<string, GameObject>();
            var settings = new List<(GameObject target, string key, string value)>();
            var path = new List<GameObject>();
            foreach (string line in lines.Where(l => l.Trim().Length > 0))
            {
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string text = line.Trim();
                int equals = text.IndexOf(" = ", StringComparison.Ordinal);
                if (equals >= 0)
                {
                    settings.Add((path[depth - 1], text.Substring(0, equals), text.Substring(equals + 3)));
                    continue;
                }
                int colon = text.IndexOf(':');
                var go = new GameObject(text.Substring(0, colon), false);
                if (depth > 0) go.transform.SetParent(path[depth - 1].transform);
                foreach (string component in text.Substring(colon + 1).Split(',').Select(c => c.Trim()).Where(c => c.Length > 0))
                    go.AddComponent(ComponentType(component));
                path.RemoveRange(depth, path.Count - depth);
                path.Add(go);
                named[go.name] = go;
            }
            foreach (var (target, key, value) in settings) Set(target, key, value, named);
            return path[0];
        }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        static Type ComponentType(string name)
        {
            string engine = typeof(Component).Assembly.GetName().Name;
            if (!s_types.TryGetValue(name, out Type type))
                s_types[name] = type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetName().Name == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine))
                    .SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            return type;
        }

        static void Set(GameObject target, string key, string value, Dictionary<string, GameObject> named)
        {
            Transform t = target.transform;
            switch (key)
            {
                case "position": t.localPosition = (Vector3)Convert(typeof(Vector3), value, named); return;
                case "scale": t.localScale = (Vector3)Convert(typeof(Vector3), value, named); return;
                case "rotation": t.localEulerAngles = (Vector3)Convert(typeof(Vector3), value, named); return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            foreach (Component component in target.components)
            {
                FieldInfo field = component.GetType().GetField(key, flags);
                PropertyInfo property = component.GetType().GetProperty(key, flags);
                if (field != null) { field.SetValue(component, Convert(field.FieldType, value, named)); return; }
                if (property != null && property.CanWrite) { property.SetValue(component, Convert(property.PropertyType, value, named)); return; }
            }
            throw new InvalidDataException("no component of " + target.name + " has " + key);
        }

        static object Convert(Type type, string value, Dictionary<string, GameObject> named)
        {
            float[] numbers() => value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3)) { float[] n = numbers(); return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0); }
            if (type == typeof(Vector2)) { float[] n = numbers(); return new Vector2(n[0], n[1]); }
            if (type.IsPrimitive) return System.Convert.ChangeType(numbers()[0], type, CultureInfo.InvariantCulture);
            if (type == typeof(GameObject)) return named[value];
            if (typeof(Component).IsAssignableFrom(type)) return named[value].GetComponent(type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
            Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            var items = value.Split(',').Select(v => Convert(item, v.Trim(), named)).ToList();
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(item, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (object o in items) list.Add(o);
            return list;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in a text file in the current working directory, one key and value per line
        /// split by a tab, unlike Unity, which uses platform storage such as the registry or a
        /// plist.
        /// </summary>
        const string FILE = "PlayerPrefs.txt";
        static Dictionary<string, string> s_values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FILE))
                        foreach (string line in File.ReadAllLines(FILE))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return s_values;
            }
        }

        static void Save(string key, string value)
        {
            Values[key] = value;
            // Every set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save is called or the application quits.
            File.WriteAllLines(FILE, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Save(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
        public static void SetFloat(string key, float value) { Save(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Save(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FILE);
        }
    }
}
