// Stand-in for UnityEngine (Unity's engine): Resources.Load of JSON prefabs from <app dir>/Resources/<path>.json;
// anything missing is a blank placeholder of the asked type named by its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Dictionary<string, Type> s_Types;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            Object o;
            if (s_Cache.TryGetValue(key, out o) && o) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file)) o = ReadPrefab(file, path);
            else o = Placeholder(path, type);
            s_Cache[key] = o;
            return o;
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        static Object Placeholder(string path, Type type)
        {
            // GameObject and Object requests get an empty prefab, so a caller that checks the
            // result for null sees an object where Unity would give null.
            if (type.IsAssignableFrom(typeof(GameObject))) return GameObject.CreatePrefab(path);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            // Abstract and component types give null here, and that null is cached under the key
            // like any loaded asset.
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Serialized.New(type);
            if (o != null) o.name = path;
            return o;
        }

        static GameObject ReadPrefab(string file, string path)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), options))
                return ReadObject(doc.RootElement, null, path);
        }

        // { "name": .., "components": [ { "type": .., "fields": {..} } ], "children": [ .. ] }
        static GameObject ReadObject(JsonElement e, Transform parent, string defaultName)
        {
            JsonElement v;
            var go = GameObject.CreatePrefab(e.TryGetProperty("name", out v) ? v.GetString() : defaultName);
            if (parent != null) go.transform.parent = parent;
            if (e.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Host.Print("error", "Resources: unknown component type " + typeName);
                        continue;
                    }
                    Component comp = t == typeof(Transform) ? go.transform : go.AddComponent(t);
                    JsonElement fields;
                    if (c.TryGetProperty("fields", out fields)) SetFields(comp, fields);
                    Serialized.Init(comp, 0);
                }
            if (e.TryGetProperty("children", out v))
                foreach (var child in v.EnumerateArray()) ReadObject(child, go.transform, "GameObject");
            return go;
        }

        static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                var assemblies = new List<Assembly> { typeof(Object).Assembly };
                assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
                foreach (var a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = Array.FindAll(ex.Types, x => x != null); }
                    foreach (var t in types)
                    {
                        if (!s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
                        if (t.FullName != null && !s_Types.ContainsKey(t.FullName)) s_Types[t.FullName] = t;
                    }
                }
            }
            Type found;
            return s_Types.TryGetValue(name, out found) ? found : null;
        }

        // By name into serialized fields (through base classes), or public fields/properties of engine types.
        static void SetFields(object target, JsonElement fields)
        {
            Type type = target.GetType();
            foreach (var p in fields.EnumerateObject())
            {
                FieldInfo f = Array.Find(Serialized.Fields(type), x => x.Name == p.Name) ?? type.GetField(p.Name);
                PropertyInfo pi = f == null ? type.GetProperty(p.Name) : null;
                if (f != null) f.SetValue(target, Value(p.Value, f.FieldType));
                else if (pi != null && pi.CanWrite) pi.SetValue(target, Value(p.Value, pi.PropertyType));
                else Host.Print("warning", "Resources: " + type.Name + " has no field " + p.Name);
            }
        }

        static object Value(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Value(x, et));
                var array = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return t.IsArray ? array : Activator.CreateInstance(t, array);
            }
            // Vector2/3, Color ({"r":..}, alpha 1 unless given), [Serializable] classes and structs.
            object o = t == typeof(Color) ? new Color(0, 0, 0, 1) : Serialized.New(t);
            if (o == null) return null;
            SetFields(o, e);
            if (!t.IsValueType) Serialized.Init(o, 0);
            return o;
        }
    }
}
