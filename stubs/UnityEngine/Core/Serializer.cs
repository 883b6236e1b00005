// Stand-in for the engine's serializer: what a new component or ScriptableObject holds, and how
// Instantiate copies a hierarchy. Serialized fields are public or [SerializeField], not static,
// readonly, [NonSerialized], delegates or events, of a type Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nesting stops at this depth, whereas Unity's serializer stops at a depth of 10.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            // Lists of lists and arrays of lists count as serializable here, though Unity does not
            // serialize such nested collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return Plain(t);
        }

        /// <summary>A [Serializable] class or struct of the program's own, copied by value.</summary>
        static bool Plain(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t);
        }

        /// <summary>Null strings become "", null arrays and lists empty, null [Serializable] values new.</summary>
        internal static void ApplyDefaults(object o) { ApplyDefaults(o, 0); }

        static void ApplyDefaults(object o, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && !t.IsValueType) v = Activator.CreateInstance(t);
                    else if (Plain(t) && !t.IsValueType && depth < MaxDepth) v = Activator.CreateInstance(t, true);
                    f.SetValue(o, v);
                }
                if (v != null && Plain(t) && !t.IsValueType) ApplyDefaults(v, depth + 1);
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var so = original as ScriptableObject;
            if (so != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>(), 0);
                copy.name = so.name + "(Clone)";
                return (T)(object)copy;
            }
            var sourceGo = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            var root = CloneTree(sourceGo.transform, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            }
            var rt = root.transform;
            if (parent != null && !worldSpace && position == null)
            {
                rt.SetParentSilently(parent);
            }
            else
            {
                Vector3 pos = position ?? sourceGo.transform.position;
                Quaternion rot = rotation ?? sourceGo.transform.rotation;
                rt.localScale = sourceGo.transform.lossyScale;
                if (parent != null) rt.SetParentSilently(parent);
                rt.position = pos;
                rt.rotation = rot;
                if (parent != null) rt.localScale = sourceGo.transform.localScale;
            }
            Engine.ActivationChanged(root, false);
            return (T)map[original];
        }

        static GameObject CloneTree(Transform source, Dictionary<object, object> map)
        {
            var src = source.gameObject;
            var go = new GameObject(src.name, source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.activeSelfValue = src.activeSelfValue;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[source] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.children)
            {
                var clone = CloneTree(child, map);
                clone.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(from.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        static object CloneValue(object v, Type t, Dictionary<object, object> map, int depth)
        {
            // A struct is returned as is, so reference fields inside it, such as a list, stay
            // shared between the original and the clone, whereas Unity's copy gives the clone its
            // own.
            if (v == null || t.IsValueType) return v;
            var uo = v as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            if (t.IsArray)
            {
                var src = (Array)v;
                var et = t.GetElementType();
                var arr = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CloneValue(src.GetValue(i), et, map, depth), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CloneValue(item, et, map, depth));
                return list;
            }
            if (Plain(t) && depth < MaxDepth)
            {
                var copy = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
