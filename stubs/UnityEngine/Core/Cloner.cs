// Stand-in for Unity's Object.Instantiate (UnityEngine): clones a hierarchy the way Unity's serialization copies it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._go;
            if (src == null) { Object o = original.CloneShallow(); o._name = original._name + "(Clone)"; return o; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            Engine.BuildCtx b = Engine.BeginBuild(false, null);
            GameObject root;
            try
            {
                root = CloneTree(src, map, pairs);
                foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
                root._name = src._name + "(Clone)";
                if (parent != null) root._transform.SetParent(parent, worldStays);
                if (pos.HasValue) root._transform.position = pos.Value;
                if (rot.HasValue) root._transform.rotation = rot.Value;
            }
            finally { Engine.EndBuild(b); }
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name);
            go._tag = src._tag; go._layer = src._layer; go._active = src._active;
            map[src] = go;
            for (int i = 0; i < src._components.Count; i++)
            {
                Component s = src._components[i];
                Component d = i == 0 ? go._transform : Engine.CreateComponent(go, s.GetType());
                map[s] = d; pairs.Add((s, d));
            }
            Transform st = src._transform, dt = go._transform;
            dt._lp = st._lp; dt._lr = st._lr; dt._ls = st._ls;
            foreach (Transform ch in st._children)
            {
                GameObject c = CloneTree(ch._go, map, pairs);
                c._transform._parent = dt; dt._children.Add(c._transform);
            }
            return go;
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == Stubs || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return !t.IsAbstract && !t.IsInterface && (t.Assembly == Stubs || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in l) n.Add(CloneValue(e, map, depth));
                return n;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry de in dict) n[de.Key] = CloneValue(de.Value, map, depth);
                return n;
            }
            if (depth > 10 || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            if (t.IsValueType && t.Assembly == Stubs) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); } catch { copy = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
