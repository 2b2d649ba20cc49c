/*
 * Small extension helpers: PopulateArray overwrites every element with one value, and ToHexByte
 * and ToHexInt32 parse up to 2 or 8 hex characters from an offset, fewer if the string ends
 * sooner.
 */
using System;

namespace GARTENO.Device.SD2GARTENO24.Stm32
{
    public static class MyExtensions
    {
        public static void PopulateArray<T>(this T[] arr, T value)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = value;
            }
        }

        public static byte ToHexByte(this string s, int offset = 0)
        {
            return Convert.ToByte(s.Substring(offset, Math.Min(2, s.Length - offset)), 16);
        }

        public static Int32 ToHexInt32(this string s, int offset = 0)
        {
            return Convert.ToInt32(s.Substring(offset, Math.Min(8, s.Length - offset)), 16);
        }
    }
}
