// A plain stand-in for the part of Unity's serializer the scripts rely on: field defaults and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        /// <summary>
        /// Unity's serializer nests up to 10 levels; this stub stops past depth 7, so deeper
        /// [Serializable] values get no defaults in ApplyDefaults and are shared rather than copied
        /// in Copy.
        /// </summary>
        const int MaxDepth = 7;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Each serialized field (public or [SerializeField]) that is null and a string, array, List or
        // [Serializable] class gets an empty or new value, inside [Serializable] values and elements too.
        internal static void ApplyDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    Type type = field.FieldType;
                    if (!(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly
                        || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = NewValue(type);
                        if (value == null)
                        {
                            continue;
                        }
                        field.SetValue(target, value);
                    }
                    if (IsSerializableClass(value.GetType()))
                    {
                        ApplyDefaults(value, depth + 1);
                    }
                    else if (value is IList list && IsSerializableClass(ElementType(type)))
                    {
                        foreach (object element in list)
                        {
                            if (element != null)
                            {
                                ApplyDefaults(element, depth + 1);
                            }
                        }
                    }
                }
            }
        }

        static object NewValue(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (IsList(type))
            {
                return Activator.CreateInstance(type);
            }
            return IsSerializableClass(type) ? Create(type) : null;
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;

        static bool IsSerializableClass(Type type)
        {
            return type != null && type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }

        static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        // Copies root and all under it, each component a new instance with its fields copied by Copy;
        // the copy's root goes under parent. Sends no message. Maps each original to its copy.
        internal static Dictionary<Object, Object> Clone(GameObject root, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> originals = root.Hierarchy();
            foreach (GameObject original in originals)
            {
                GameObject copy = original.transform is RectTransform ? new GameObject(original.name, typeof(RectTransform)) : new GameObject(original.name);
                copy.tag = original.tag;
                copy.layer = original.layer;
                copy.active = original.active;
                map[original] = copy;
                map[original.transform] = copy.transform;
                copy.transform.Link(original == root ? parent : (Transform)map[original.transform.parent]);
            }
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            foreach (GameObject original in originals)
            {
                GameObject copy = (GameObject)map[original];
                foreach (Component component in original.componentList)
                {
                    Component twin = component is Transform ? copy.transform : (Component)Activator.CreateInstance(component.GetType(), true);
                    if (twin != copy.transform)
                    {
                        Host.Attach(copy, twin);
                    }
                    map[component] = twin;
                    pairs.Add((component, twin));
                }
            }
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            map[root].name = root.name + "(Clone)";
            return map;
        }

        // Every instance field, the bases' too, except the stand-in's own [NonSerialized] bookkeeping.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    // Unity's Instantiate copies only serialized fields and leaves the rest at the
                    // values a new instance starts with; here private and [NonSerialized] fields
                    // of scripts are copied as well.
                    if (!(t.Assembly == typeof(Object).Assembly && field.IsDefined(typeof(NonSerializedAttribute), false)))
                    {
                        field.SetValue(to, Copy(field.GetValue(from), map, depth));
                    }
                }
            }
        }

        // An Object inside the copied hierarchy becomes its copy, other Objects stay; arrays, Lists and
        // [Serializable] class values are copied the same way; anything else is kept as it is.
        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (depth > MaxDepth)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array && array.Rank == 1)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
                }
                return result;
            }
            if (IsList(type))
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    result.Add(Copy(element, map, depth + 1));
                }
                return result;
            }
            if (IsSerializableClass(type))
            {
                object result = Create(type);
                CopyFields(value, result, map, depth + 1);
                return result;
            }
            // Here a value of a type Unity does not serialize keeps its reference, shared with the
            // original; in Unity the copy would instead keep the new instance's own value for that
            // field.
            return value;
        }
    }
}
