// Stand-in for Unity's serializer as far as scripts see it: serialized-field defaults and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Cloning
    {
        private const int MaxDepth = 7;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Instance fields that are public or [SerializeField], not readonly or [NonSerialized], of a kind the serializer keeps.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        private static bool IsSerializable(Type t)
        {
            // Any value type counts as serializable here. Unity serializes a custom struct only if
            // it is marked [Serializable].
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            }
            // Nested collections pass this check through the recursion, for example
            // List<List<int>> or List<int>[]. Unity does not serialize either of these.
            if (IsList(t))
            {
                return IsSerializable(t.GetGenericArguments()[0]);
            }
            return IsSerializableClass(t);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>Gives null lists, arrays and [Serializable] class fields an empty instance, as the serializer does.</summary>
        internal static void InitFields(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                {
                    continue;
                }
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Create(t);
                    f.SetValue(target, value);
                }
                if (IsSerializableClass(t))
                {
                    InitFields(value, depth + 1);
                }
            }
        }

        private static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // Unity's Instantiate also copies other Objects, such as a ScriptableObject or a
                // Material. This stub accepts only a GameObject or a Component and throws for
                // anything else.
                throw new ArgumentException("Only a GameObject or a Component can be instantiated: " + original.GetType().Name);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Lifecycle.BeginDefer();
            try
            {
                clone = CloneTree(source, parent, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        Component to = (Component)pair.Value;
                        if (from is Behaviour b)
                        {
                            ((Behaviour)to)._enabled = b._enabled;
                        }
                        CopyFields(from, to, map, 0);
                    }
                }
            }
            finally
            {
                Lifecycle.EndDefer();
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform[] children = source._transform.children.ToArray();
            GameObject go = new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            go._transform.Link(parent);
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = go.AddComponent(c.GetType());
                if (c is Transform t)
                {
                    go._transform.CopyLocal(t);
                }
                map[c] = copy;
            }
            foreach (Transform child in children)
            {
                CloneTree(child.go, go._transform, map);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(to.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        /// <summary>References into the cloned tree point to the clone; lists, arrays and [Serializable] objects are copied.</summary>
        private static object CloneValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || type.IsValueType || type == typeof(string))
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array source = (Array)value;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CloneValue(source.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, element, map, depth + 1));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object instance = Create(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
