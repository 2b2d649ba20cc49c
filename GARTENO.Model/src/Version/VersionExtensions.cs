/*
 * Builds the regex named groups used by AppVersion and converts the captured text to numbers and
 * to the target enum, turning missing or non-numeric text into 0.
 */
using System;

namespace GARTENO.Model.Version
{
    static class VersionExtensions
    {
        /// <summary>
        /// For example, "AppMajor" gives "(?&lt;AppMajor&gt;\w+)". A prefix such as "(M|RC)" sits
        /// inside the group, so its text is captured with the rest.
        /// </summary>
        public static string ToNamedGroupRegExp(this string groupName, string prefix = "")
        {
            // \w Matches a word character: [a-zA-Z_0-9]

            string regExpr = $"(?<{groupName}>{prefix}" + @"\w+)";

            return regExpr;
        }

        private static int ParseInt(this string valueStr)
        {
            int value = 0;
            if (string.IsNullOrEmpty(valueStr))
                return value;

            int.TryParse(valueStr, out value);

            return value;
        }

        public static int ToAppMajor(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        public static int ToAppMinor(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        public static int ToAppUpdate(this string valueStr)
        {
            return valueStr.ParseInt();
        }

        public static TargetValues ToAppTarget(this string valueStr)
        {
            int value = valueStr.ParseInt();
            // Any number casts to TargetValues even without a matching member, and ToVersionStr
            // writes it back unchanged.
            return (TargetValues)value;
        }

        public static string ToVersionStr(this TargetValues value)
        {
            return ((int)value).ToString();
        }
    }
    
}
