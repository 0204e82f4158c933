// Stand-in for the Android platform: java.lang.Integer, a boxed int as a Java object.
using Android.Runtime;

namespace Java.Lang
{
    [Register ("java/lang/Integer", DoNotGenerateAcw=true)]
    public sealed class Integer : Object, System.IConvertible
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

        System.TypeCode System.IConvertible.GetTypeCode() => System.TypeCode.Int32;
        bool System.IConvertible.ToBoolean(System.IFormatProvider provider) => _value != 0;
        byte System.IConvertible.ToByte(System.IFormatProvider provider) => System.Convert.ToByte (_value);
        char System.IConvertible.ToChar(System.IFormatProvider provider) => System.Convert.ToChar (_value);
        System.DateTime System.IConvertible.ToDateTime(System.IFormatProvider provider) => throw new System.InvalidCastException ();
        decimal System.IConvertible.ToDecimal(System.IFormatProvider provider) => _value;
        double System.IConvertible.ToDouble(System.IFormatProvider provider) => _value;
        short System.IConvertible.ToInt16(System.IFormatProvider provider) => System.Convert.ToInt16 (_value);
        int System.IConvertible.ToInt32(System.IFormatProvider provider) => _value;
        long System.IConvertible.ToInt64(System.IFormatProvider provider) => _value;
        sbyte System.IConvertible.ToSByte(System.IFormatProvider provider) => System.Convert.ToSByte (_value);
        float System.IConvertible.ToSingle(System.IFormatProvider provider) => _value;
        string System.IConvertible.ToString(System.IFormatProvider provider) => _value.ToString (provider);
        object System.IConvertible.ToType(System.Type conversionType, System.IFormatProvider provider) => System.Convert.ChangeType (_value, conversionType, provider);
        ushort System.IConvertible.ToUInt16(System.IFormatProvider provider) => System.Convert.ToUInt16 (_value);
        uint System.IConvertible.ToUInt32(System.IFormatProvider provider) => System.Convert.ToUInt32 (_value);
        ulong System.IConvertible.ToUInt64(System.IFormatProvider provider) => System.Convert.ToUInt64 (_value);
    }
}
