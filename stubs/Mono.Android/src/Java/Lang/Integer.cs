// Stand-in for the Android platform: java.lang.Integer, a boxed int as a Java object.
using Android.Runtime;

namespace Java.Lang
{
    [Register ("java/lang/Integer", DoNotGenerateAcw=true)]
    public sealed class Integer : Object
    {
        readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public int IntValue()
        {
            return _value;
        }

        public static explicit operator int(Integer value)
        {
            return value._value;
        }

        public override bool Equals(object obj)
        {
            return obj is Integer other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString (System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
