// Stand-in for the Unity engine's serialization rules, shared by Instantiate and JsonUtility: which
// fields are kept (public or [SerializeField], not static, const, readonly or [NonSerialized]) and
// which types can be kept (primitives, strings, enums, engine objects, [Serializable] classes and
// structs, and arrays and Lists of those; never dictionaries, delegates or properties).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    internal static class Serialized
    {
        /// <summary>Kept fields, base classes first.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanKeep(f.FieldType));
        }

        internal static bool CanKeep(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            var element = Element(type);
            if (element != null) return Element(element) == null && CanKeep(element);
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        /// <summary>The element type of an array or List, else null.</summary>
        internal static Type Element(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return type.GetGenericArguments()[0];
            return null;
        }

        internal static IList NewList(Type type, int count)
        {
            return type.IsArray ? Array.CreateInstance(type.GetElementType(), count) : (IList)Activator.CreateInstance(type);
        }

        /// <summary>What Unity makes for a nested object: no constructor runs.</summary>
        internal static object Blank(Type type)
        {
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in Fields(source.GetType()))
            {
                field.SetValue(target, Copy(field.GetValue(source), map, 0));
            }
        }

        /// <summary>Deep copy for a clone: engine objects inside the cloned tree are swapped for their copies.</summary>
        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            var obj = value as Object;
            if (obj != null) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            var type = value.GetType();
            if (Element(type) != null)
            {
                var source = (IList)value;
                var copy = NewList(type, source.Count);
                for (int i = 0; i < source.Count; i++)
                {
                    if (type.IsArray) copy[i] = Copy(source[i], map, depth + 1);
                    else copy.Add(Copy(source[i], map, depth + 1));
                }
                return copy;
            }
            if (depth > 10) return null;
            var result = Blank(type);
            foreach (var field in Fields(type))
            {
                field.SetValue(result, Copy(field.GetValue(value), map, depth + 1));
            }
            return result;
        }
    }
}
