using System;
using System.Collections.Generic;
using System.Linq;

namespace Chimera.Common
{
    internal static class StringTools
    {
        // Useful for displaying FileName lists
        public static string QuoteAndJoin(this IEnumerable<string> filenames)
        {
            return String.Join(", ", filenames.Select(name => "\"" + name + "\""));
        }

        /// <summary>
        /// Returns a string representation of the specified dictionary for debugging.
        /// eg. {Key1=Value1,Key2=Value2,Key3=Value3}
        /// </summary>
        public static string ToDebugString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            // Keys and values are not escaped, and every value must be non-null.
            return "{" + String.Join(",", dictionary.Select(kv => kv.Key.ToString() + "=" + kv.Value.ToString()).ToArray()) + "}";
        }
    }

}
