// Stand-in for the Unity engine's JsonUtility and PlayerPrefs. JsonUtility follows Unity's rules (see
// Serialized): fields only, base classes included, enums as numbers, no dictionaries or
// polymorphism, engine object references left out, a null string written as "", a null list as []
// and a null object as one with default values; ISerializationCallbackReceiver is called. The
// top-level object of FromJson runs its parameterless constructor when it has one; nested objects
// are made without running constructors. PlayerPrefs keeps its keys in a JSON file whose path is the
// environment variable PLAYERPREFS_PATH (default playerprefs.json), written by Save().
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return obj == null ? "" : Write(obj, 0).ToString(Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            var ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object obj = ctor != null ? ctor.Invoke(null) : Serialized.Blank(typeof(T));
            return (T)Fill(obj, JObject.Parse(json));
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(objectToOverwrite, JObject.Parse(json));
        }

        static bool IsReference(Type type)
        {
            return typeof(Object).IsAssignableFrom(Serialized.Element(type) ?? type);
        }

        static JObject Write(object obj, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var json = new JObject();
            foreach (var field in Serialized.Fields(obj.GetType()))
            {
                if (!IsReference(field.FieldType)) json[field.Name] = Value(field.GetValue(obj), field.FieldType, depth);
            }
            return json;
        }

        static JToken Value(object value, Type type, int depth)
        {
            if (type == typeof(string)) return (string)value ?? "";
            if (type.IsEnum) return Convert.ToInt64(value);
            if (type.IsPrimitive) return JToken.FromObject(value);
            var element = Serialized.Element(type);
            if (element != null)
            {
                var array = new JArray();
                if (value != null)
                {
                    foreach (var item in (IList)value) array.Add(Value(item, element, depth + 1));
                }
                return array;
            }
            return depth >= MaxDepth ? new JObject() : Write(value ?? Serialized.Blank(type), depth + 1);
        }

        static object Fill(object obj, JObject json)
        {
            foreach (var field in Serialized.Fields(obj.GetType()))
            {
                if (IsReference(field.FieldType) || !json.TryGetValue(field.Name, out var token)) continue;
                field.SetValue(obj, Read(token, field.FieldType));
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }

        static object Read(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return (string)token;
            if (type.IsEnum) return Enum.ToObject(type, token.ToObject<long>());
            if (type.IsPrimitive) return token.ToObject(type);
            var element = Serialized.Element(type);
            if (element != null)
            {
                var items = (JArray)token;
                var list = Serialized.NewList(type, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray) list[i] = Read(items[i], element);
                    else list.Add(Read(items[i], element));
                }
                return list;
            }
            return Fill(Serialized.Blank(type), (JObject)token);
        }
    }

    /// <summary>
    /// Values stay in memory until Save writes the file. Unity also writes its prefs to disk on its
    /// own when the application quits, which this stub never does.
    /// </summary>
    public static class PlayerPrefs
    {
        static JObject data;

        static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json"; }
        }

        static JObject Data
        {
            get
            {
                if (data == null) data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                return data;
            }
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
        }

        /// <summary>A missing key, or one stored as another type, gives the default.</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out var token) && token.Type == JTokenType.Integer ? (int)token : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Data[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Data.TryGetValue(key, out var token) && token.Type == JTokenType.Float ? (float)token : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out var token) && token.Type == JTokenType.String ? (string)token : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(path, Data.ToString());
        }
    }
}
