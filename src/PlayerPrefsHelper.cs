/*
 * Wraps Unity PlayerPrefs for the save code. Strings pass through StringHelper.Encode on write and
 * StringHelper.Uncode on read. Objects, lists and dictionaries become JsonUtility JSON stored as
 * such strings, with lists and dictionaries boxed in Serialization wrappers. The GetSafety readers
 * store a default value when the key is missing, so a first read also writes. None of these
 * methods call PlayerPrefs.Save; callers flush.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsHelper
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, (value ? 1 : 0));
    }
    public static bool GetBool(string key)
    {
        // Only a stored 1 reads as true; a missing key reads as 0, which gives false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetString(string key, string value)
    {
        // Every string and every JSON payload from SetData, SetList and SetDictionary goes through
        // here, so a raw PlayerPrefs.GetString returns the encoded form; read it back with
        // GetString.
        PlayerPrefs.SetString(key, StringHelper.Encode(value));
    }
    public static string GetString(string key)
    {
        return StringHelper.Uncode(PlayerPrefs.GetString(key));
    }

    public static void SetData<T>(string key, T data)
    {
        SetString(key, JsonUtility.ToJson(data));
    }

    public static void SetList<T>(string key, List<T> list)
    {
        // JsonUtility can't serialize a bare List or Dictionary at top level, so each is wrapped
        // in a Serialization object first.
        SetString(key, JsonUtility.ToJson(new Serialization<T>(list)));
    }
    public static void SetDictionary<TKey,TValue>(string key, Dictionary<TKey,TValue> dic)
    {
        SetString(key, JsonUtility.ToJson(new Serialization<TKey,TValue>(dic)));
    }

    public static int GetSafetyInt(string keyName)
    {
        // A missing key is stored as 0 before returning, so HasKey is true afterwards.
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            PlayerPrefsHelper.SetInt(keyName, 0);
            return 0;
        }

        return PlayerPrefsHelper.GetInt(keyName);
    }

    public static string GetSafetyString(string keyName)
    {
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            string str = "";
            PlayerPrefsHelper.SetString(keyName, str);
            return str;
        }
        return PlayerPrefsHelper.GetString(keyName);
    }

    public static float GetSafetyFloat(string keyName)
    {
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            PlayerPrefsHelper.SetFloat(keyName, 0.0f);
            return 0.0f;
        }
        return PlayerPrefsHelper.GetFloat(keyName);
    }

    /// <summary>
    /// The returned dictionary is the one Serialization's OnAfterDeserialize rebuilds from its
    /// parallel key and value lists.
    /// </summary>
    public static Dictionary<TKey, TValue> GetSafetyDictionaryKey<TKey,TValue>(string keyName)
    {
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            var actualDictionary = new Dictionary<TKey, TValue>();
            PlayerPrefsHelper.SetDictionary<TKey, TValue>(keyName,actualDictionary);
            return actualDictionary;
        }
        else
            return JsonUtility.FromJson<Serialization<TKey, TValue>>(PlayerPrefsHelper.GetString(keyName)).ToDictionary();
    }

    public static List<TKey> GetSafetyListKey<TKey>(string keyName)
    {
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            var actualList = new List<TKey>();
            PlayerPrefsHelper.SetList<TKey>(keyName, actualList);
            return actualList;
        }
        else
            return JsonUtility.FromJson<Serialization<TKey>>(PlayerPrefsHelper.GetString(keyName)).ToList();
    }

    /// <summary>
    /// T needs a parameterless constructor for the missing-key default; a stored value is built by
    /// JsonUtility.FromJson from the JSON alone.
    /// </summary>
    public static T GetSafetyDataKey<T>(string keyName) where T : new()
    {
        if (!PlayerPrefsHelper.HasKey(keyName))
        {
            T actualData = new T();
            PlayerPrefsHelper.SetData<T>(keyName, actualData);
            return actualData;
        }
        else
        {
            
            return JsonUtility.FromJson<T>(PlayerPrefsHelper.GetString(keyName));
        }
    }     
    
    
    /// <summary>
    /// The Encode and Decode pairs write through PlayerPrefs.SetString directly with StringHelper's
    /// typed overloads, so a value must be read with its matching Decode method, not GetInt.
    /// </summary>
    public static void SetEncodeInt(string key, int value)
    {
        PlayerPrefs.SetString(key, StringHelper.Encode(value));
    }    
    public static void SetEncodeLong(string key, long value)
    {
        PlayerPrefs.SetString(key, StringHelper.Encode(value));
    }
    public static int GetDecodeInt(string key)
    {
        return StringHelper.UncodeInt(PlayerPrefs.GetString(key));
    }

    public static long GetDecodeLong(string key)
    {
        return StringHelper.UncodeLong(PlayerPrefs.GetString(key));
    }
    
    
    public static void SetEncodeFloat(string key, float value)
    {
        PlayerPrefs.SetString(key, StringHelper.Encode(value.ToString()));
    }

    /// <summary>
    /// Returns double although the pair is named Float; the value was stored as the text from
    /// float.ToString.
    /// </summary>
    public static double GetDecodeFloat(string key)
    {
        return StringHelper.UncodeFloat(PlayerPrefs.GetString(key));
    }

    public static void SetEncodeDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, StringHelper.Encode(value.ToString()));
    }

    public static double GetDecodeDouble(string key)
    {
        return StringHelper.UncodeDouble(PlayerPrefs.GetString(key));
    }

    public static void SetEncodeString(string key, string value)
    {
        PlayerPrefs.SetString(key, StringHelper.Encode(value));
    }
    public static string GetDecodeString(string key)
    {
        return StringHelper.Uncode(PlayerPrefs.GetString(key));
    }

    public static void SetEncodeList<T>(string key, List<T> list)
    {
        var strData = JsonUtility.ToJson(new Serialization<T>(list));
        // SetString encodes the data again, so it is stored encoded twice; GetDecodeList undoes
        // both layers, once inside GetString and once in its own Uncode call.
        SetString(key, StringHelper.Encode(strData));
    }

    public static List<TKey> GetDecodeList<TKey>(string key)
    {
        List<TKey> actualList;
        // Unlike GetSafetyListKey, a missing key returns an empty list without writing anything.
        if (!PlayerPrefsHelper.HasKey(key))
        {
            actualList = new List<TKey>();
        }
        else
        {
            actualList = JsonUtility.FromJson<Serialization<TKey>>(StringHelper.Uncode(PlayerPrefsHelper.GetString(key))).ToList();
        }
        return actualList;
    }
}
