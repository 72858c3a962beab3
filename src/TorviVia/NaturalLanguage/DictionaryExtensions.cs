/*
 * Adds dictionary helpers: Each passes every key and value to a callback, and RemoveAll deletes
 * the entries a two-argument predicate matches.
 */
using System;


using System.Collections.Generic;



namespace TorviVia.NaturalLanguage {
  public static class DictionaryExtensions {
    public static void Each<T1,T2>(this Dictionary<T1,T2> dictionary, Action<T1, T2> callback) {
      foreach(KeyValuePair<T1,T2> kvp in dictionary) {
        callback(kvp.Key, kvp.Value);
      }
    }

    public static void RemoveAll<T1,T2>(this Dictionary<T1,T2> dictionary, Predicate<T1, T2> callback)
    {
      // Keys are collected first and removed afterwards, because changing a Dictionary while
      // enumerating it throws.
      var keysToRemove = new List<T1>();
      foreach (var kvp in dictionary) {
        if (callback(kvp.Key, kvp.Value)) {
          keysToRemove.Add(kvp.Key);
        }
      }

      foreach (T1 key in keysToRemove) {
        dictionary.Remove(key);
      }
    }
  }
}
