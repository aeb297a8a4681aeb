// Stand-in for the Unity engine (a whole engine: a plain stand-in): Instantiate's deep copy. It copies what
// Unity serializes (public or [SerializeField] fields of serializable types; all fields of engine types),
// remaps references that point inside the copied tree to the copy, and names the copy "name(Clone)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasAsset = Engine.BuildingAsset;
            Engine.BuildingAsset = false;
            var root = CopyTree(source, null, map);
            Engine.BuildingAsset = wasAsset;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            root.transform.localScale = source.transform.localScale;
            if (wasAsset) MarkAsset(root);
            else foreach (var g in root.Tree(false).ToArray()) foreach (var c in g.components.ToArray()) Engine.Activate(c);
            return map[original];
        }

        static void MarkAsset(GameObject go) { foreach (var g in go.Tree(true)) g.isAsset = true; }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.selfActive = source.selfActive;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly) continue;
                    bool engineType = t.Assembly == typeof(Object).Assembly;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || (engineType && !f.Name.Contains("k__BackingField"));
                    if (serialized) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(source.GetType()))
            {
                var value = CopyValue(f.GetValue(source), f.FieldType, map, 0);
                if (value != Skip) f.SetValue(target, value);
            }
        }

        /// <summary>A copy of a serialized value, or Skip where Unity would not serialize the type.</summary>
        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // Values nested deeper than ten levels are left out of the copy without any message,
            // whereas Unity logs a warning that its serialization depth limit was exceeded.
            if (depth > 10) return Skip;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = value as Object;
                return o != null && map.TryGetValue(o, out var mapped) ? mapped : value;
            }
            // A null string passes through as null here, while Unity's serialized copy gives an
            // empty string in its place.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (value == null) return Empty(type, depth);
            if (type.IsArray)
            {
                var element = type.GetElementType();
                if (!Serializable(element)) return Skip;
                var array = (Array)value;
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                if (!Serializable(element)) return Skip;
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, element, map, depth + 1));
                return list;
            }
            if (!Serializable(type)) return Skip;
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            object clone;
            try { clone = type.IsValueType ? value : Activator.CreateInstance(value.GetType(), true); }
            catch (MissingMethodException) { clone = RuntimeHelpers.GetUninitializedObject(value.GetType()); }
            foreach (var f in Fields(value.GetType()))
            {
                var v = CopyValue(f.GetValue(value), f.FieldType, map, depth + 1);
                if (v != Skip) f.SetValue(clone, v);
            }
            return clone;
        }

        /// <summary>What Unity's loading gives a serialized field that holds nothing: an empty string, array or list, or a
        /// new object of a serializable class.</summary>
        static object Empty(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (!Serializable(type)) return Skip;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsAbstract || type.IsValueType || depth > 6) return Skip;
            var value = Activator.CreateInstance(type, true);
            FillDefaults(value, depth + 1);
            return value;
        }

        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (var f in Fields(target.GetType()))
                if (f.GetValue(target) == null)
                {
                    var v = Empty(f.FieldType, depth);
                    if (v != Skip) f.SetValue(target, v);
                }
        }

        static bool Serializable(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                || type.IsArray && Serializable(type.GetElementType())
                || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
        }
    }
}
