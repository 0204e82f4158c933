// Stand-in for the Android platform: java.lang.Double's parsing, and the exceptions and errors it and
// the VM throw.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    [Register ("java/lang/Double", DoNotGenerateAcw=true)]
    public sealed class Double : Object
    {
        /// <summary>Java's decimal syntax; anything else (an empty string too) throws NumberFormatException.</summary>
        public static double ParseDouble(string s)
        {
            if (s != null && double.TryParse (s.Trim (), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                return value;
            throw new NumberFormatException (s == null ? "null" : "For input string: \"" + s + "\"");
        }
    }

    [Register ("java/lang/NumberFormatException", DoNotGenerateAcw=true)]
    public class NumberFormatException : RuntimeException
    {
        public NumberFormatException(string message) : base (message)
        {
        }
    }

    [Register ("java/lang/OutOfMemoryError", DoNotGenerateAcw=true)]
    public class OutOfMemoryError : Error
    {
        public OutOfMemoryError(string message) : base (message)
        {
        }
    }
}
