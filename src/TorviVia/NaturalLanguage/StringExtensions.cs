/*
 * String helpers for parsing enum names, taking trailing characters and upper-casing the first
 * letter.
 */
using System;

namespace TorviVia.NaturalLanguage {
  public static class StringExtensions {

    /// <summary>
    /// Enum.Parse throws if the name matches no member.
    /// </summary>
    public static T ToEnum<T>(this string enumValueName) {
      return (T)Enum.Parse(typeof(T), enumValueName);
    }

    public static T ToEnum<T>(this string enumValueName, bool ignoreCase) {
      return (T)Enum.Parse(typeof(T), enumValueName, ignoreCase);
    }

    public static string Last(this string value, int count) {
      // Asking for more characters than the string has throws. For example, "season".Last(3) gives
      // "son".
      if (count > value.Length) {
          throw new ArgumentOutOfRangeException(string.Format("Cannot return more characters than exist in the string (wanted {0} string contains {1}",
                                                              count, value.Length));
      }

      return value.Substring(value.Length - count, count);
    }

    /// <summary>
    /// An empty string throws here, from Substring(0, 1).
    /// </summary>
    public static string Capitalize(this string word) {
      return word.Substring(0, 1).ToUpper() + word.Substring(1);
    }
  }
}
