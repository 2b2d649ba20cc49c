/*
 * String helpers: one keeps the last separator-delimited pieces of a string, the other turns a
 * string into Guid text derived from its MD5 hash.
 */
namespace GARTENO.Model.Utils
{
    #region references

    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    #endregion

    public static class StringExtensions
    {
        #region methods

        /// <summary>
        /// Limits the string to p_NumSubstrings last substring, from p_C
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string LastSubstringFrom(this String str, Char c, int numSubstrings = 1)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            // Empty pieces are dropped before counting, so "a//b/c" split on '/' gives a, b, c and
            // with numSubstrings 2 the result is "b/c". With no more pieces than numSubstrings the
            // input comes back unchanged, repeated separators included.
            string[] separateChunks = str.Split(new[] {c},
                                                              StringSplitOptions.RemoveEmptyEntries);
            int chunkCount = separateChunks.Count();

            if (chunkCount > numSubstrings)
            {
                var parts = separateChunks.Skip(chunkCount - numSubstrings).ToArray();
                str = string.Join(new string(c, 1), parts);
            }

            return str;
        }

        public static string ToGuid(this String str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            // The bytes depend on Encoding.Default, which differs between runtimes and systems, so
            // the same string can map to different Guids; the 16 MD5 bytes exactly fill the Guid
            // constructor.
            byte[] hash = MD5.Create().ComputeHash(Encoding.Default.GetBytes(str));
            var guid = new Guid(hash);
            str = guid.ToString();

            return str;
        }

        #endregion
    }
}
