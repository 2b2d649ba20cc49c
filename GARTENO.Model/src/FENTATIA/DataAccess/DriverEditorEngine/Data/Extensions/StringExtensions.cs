/*
 * Replaces each occurrence of every listed character with one replacement character, applying the
 * characters to the string in array order.
 */
using System.Linq;

namespace FENTATIA.DataAccess.DriverEditorEngine.Data.Extensions
{
    public static class StringExtensions
    {
        public static string ReplaceAll(this string seed, char[] chars, char replacementCharacter) => 
            chars.Aggregate(seed, (str, cItem) => str.Replace(cItem, replacementCharacter));
    }
}
