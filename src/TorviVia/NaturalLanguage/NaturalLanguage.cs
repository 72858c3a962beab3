/*
 * Extension helpers: counted and inclusive-range loops over ints, a linear remap for floats with
 * optional clamping, and a linear search over arrays.
 */
using System;
using UnityEngine;

namespace TorviVia.NaturalLanguage
{
    public static class IntExtensions
    {
        /// <summary>
        /// A zero or negative count runs the callback no times.
        /// </summary>
        public static void Times(this int iterations, Action callback)
        {
            for (var x = 0; x < iterations; x++) {
                callback();
            }
        }

        /// <summary>
        /// Both ends are inclusive: 2.UpTo(4) calls the callback with 2, 3 and 4, and nothing runs
        /// when value exceeds endValue.
        /// </summary>
        public static void UpTo(this int value, int endValue, Action<int> callback)
        {
            for (var x = value; x <= endValue; x++) {
                callback(x);
            }
        }

        public static void DownTo(this int value, int endValue, Action<int> callback)
        {
            for (var x = value; x >= endValue; x--) {
                callback(x);
            }
        }
    }
    public static class FloatExtensions
    {
        /// <summary>
        /// Clamps by default.
        /// </summary>
        public static float MapToRange(this float value, float range1Min, float range1Max, float range2Min, float range2Max)
        {
            return MapToRange(value, range1Min, range1Max, range2Min, range2Max, true);
        }


        public static float MapToRange(this float value, float range1Min, float range1Max, float range2Min, float range2Max, bool clamp)
        {
            // Linear remap: 5 mapped from [0,10] to [100,200] gives 150. Clamping follows the
            // output range's direction, so a reversed output range such as [200,100] also clamps
            // between its ends.
            value = range2Min + ((value - range1Min) / (range1Max - range1Min)) * (range2Max - range2Min);
            if (clamp) {
                if (range2Min < range2Max) {
                    if (value > range2Max) { value = range2Max; }
                    if (value < range2Min) { value = range2Min; }
                } else {
                    if (value > range2Min) { value = range2Min; }
                    if (value < range2Max) { value = range2Max; }
                }
            }
            return value;
        }
    }

    public static class ArrayExtensions
    {
        /// <summary>
        /// Returns the first index whose element Equals target, or -1 when none does; reaching a
        /// null element throws NullReferenceException.
        /// </summary>
        public static int IndexOf<T>(this T[] array, T target)
        {
            for (var i = 0; i < array.Length; i++) {
                if (array[i].Equals(target)) {
                    return i;
                }
            }
            return -1;
        }
    }
}
