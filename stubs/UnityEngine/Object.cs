// Stand-in for UnityEngine (Unity's engine): Object, SerializeField, and how serialized fields are filled and cloned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // [Serializable] / [NonSerialized] are what Unity goes by

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int s_NextId;
        int m_InstanceID = ++s_NextId;
        string m_Name = "";
        internal bool m_Dying, m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
        public override int GetHashCode() { return m_InstanceID; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return !Alive(b);
            if (ReferenceEquals(b, null)) return !Alive(a);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal virtual Object CloneAsset()
        {
            // MemberwiseClone leaves the clone sharing every reference-type field (arrays, lists,
            // [Serializable] class instances) with the original, unlike Unity, which gives an
            // instantiated asset its own copies of its serialized fields.
            var o = (Object)MemberwiseClone();
            o.m_InstanceID = ++s_NextId;
            o.m_Name = m_Name + "(Clone)";
            return o;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        /// <summary>
        /// The body is empty here, unlike Unity, where DontDestroyOnLoad keeps the target alive
        /// across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.Scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
    }

    // Unity's serializer rules: which fields are serialized, filling nulls, and deep copies for Instantiate.
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngineType(Type t) { return t.Namespace == "UnityEngine"; }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // A [Serializable] class or struct of the project (not an engine object, enum or delegate).
        internal static bool IsSerializableClass(Type t)
        {
            return !IsEngineType(t) && (t.Namespace == null || !t.Namespace.StartsWith("System")) && !t.IsEnum && !t.IsAbstract
                && !t.IsPrimitive
                && (t.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsSerializableClass(t) || (t.IsValueType && IsEngineType(t));
        }

        // Public and [SerializeField] fields, through the project's base classes.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
        }

        // Nulls become "", empty arrays/lists and new [Serializable] instances, as Unity leaves them.
        internal static void Init(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t)) continue;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t) || IsSerializableClass(t)) v = New(t);
                    if (v == null) continue;
                    f.SetValue(obj, v);
                }
                if (v is Array a)
                {
                    Type e = t.GetElementType();
                    if (!IsSerializableClass(e) || e.IsValueType) continue;
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) == null) a.SetValue(New(e), i);
                        Init(a.GetValue(i), depth + 1);
                    }
                }
                else if (IsSerializableClass(t) && !t.IsValueType) Init(v, depth + 1);
            }
        }

        // Copy of a serialized value: engine objects remapped into the clone, arrays and [Serializable] classes copied.
        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (v is Array a)
            {
                Type e = t.IsArray ? t.GetElementType() : v.GetType().GetElementType();
                var r = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map, depth), i);
                return r;
            }
            if (IsList(v.GetType()))
            {
                Type e = v.GetType().GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in (IList)v) r.Add(Copy(x, e, map, depth));
                return r;
            }
            if (IsSerializableClass(v.GetType()) && !v.GetType().IsValueType && depth < 8)
            {
                var r = New(v.GetType());
                if (r == null) return v;
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).gameObject;
            if (src == null) return original.CloneAsset();

            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            foreach (var p in pairs) p.Value.CopyFrom(p.Key, map);
            root.name = src.name + "(Clone)";
            root.transform.m_LocalPosition = position ?? src.transform.position;
            root.transform.m_LocalRotation = rotation ?? src.transform.rotation;
            Engine.AddToScene(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var go = GameObject.Make(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            Transform t = go.transform, st = src.transform;
            map[src] = go;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = go.AddInternal(c.GetType());
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in st.m_Children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }
    }
}
