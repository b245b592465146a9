/*
 * Lets JsonUtility store lists and dictionaries. A list sits in a serialized field, while a
 * dictionary is split into parallel key and value lists before serialization and rebuilt after
 * deserialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Serialization<T>
{
    [SerializeField]
    List<T> target;
    /// <summary>
    /// Returns the wrapped list itself, not a copy.
    /// </summary>
    public List<T> ToList() { return target; }

    public Serialization(List<T> target)
    {
        this.target = target;
    }
}

[Serializable]
public class Serialization<TKey,TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    Dictionary<TKey, TValue> target;
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }


    public void OnBeforeSerialize()
    {
        // Keys and Values enumerate in the same order, so index i pairs each key with its value.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs entries up to the shorter list: keys a, b, c with values 1, 2 give {a:1, b:2}. A
        // repeated key makes Add throw.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
