using System;
using System.Collections.Generic;

namespace TorviVia.NaturalLanguage {
  public delegate bool Predicate<T1, T2>(T1 arg1, T2 arg2);

  public static class EnumerableExtensions {
    public static void Each<T>(this IEnumerable<T> items, Action<T> callback) {
      foreach (T item in items) {
        callback(item);
      }
    }

    /// <summary>
    /// The index counts from 0.
    /// </summary>
    public static void EachWithIndex<T>(this IEnumerable<T> items, Action<T, int> callback) {
      var index = 0;
      foreach (T item in items) {
        callback(item, index++);
      }
    }

    /// <summary>
    /// Drawn through UnityEngine.Random like the rest of the game; an empty list throws.
    /// </summary>
    public static T RandomElement<T>(this List<T> list) {
      return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static bool IsEmpty<T>(this List<T> list) {
      return list.Count == 0;
    }
  }
}
