/*
 * Chainable helpers that return the same dictionary: TryAdd keeps an existing value, and
 * AddOrReplace overwrites it through the indexer, so neither throws on a duplicate key.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtension
{
    public static Dictionary<TKey, TValue> TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        if (!dict.ContainsKey(key))
        {
            dict.Add(key, value);
        }
        return dict;
    }

    public static Dictionary<TKey, TValue> AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        dict[key] = value;
        return dict;
    }
}
