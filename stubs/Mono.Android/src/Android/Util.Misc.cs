// Stand-in for the Android platform: android.util (attribute sets, display metrics, sparse arrays, SizeF, TypedValue).
using System;
using System.Collections.Generic;

namespace Android.Util
{
    /// <summary>The attributes of one element of a layout file, by namespace URI and name.</summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceURI, string name);
        int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);
        bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
        string IdAttribute { get; }
        string StyleAttribute { get; }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public const int DensityDefault = 160;

        public float Density;
        public int DensityDpi;
        public int HeightPixels;
        public int WidthPixels;
        public float ScaledDensity;
        public float Xdpi;
        public float Ydpi;

        public DisplayMetrics()
        {
        }

        public void SetTo(DisplayMetrics o)
        {
            Density = o.Density;
            DensityDpi = o.DensityDpi;
            HeightPixels = o.HeightPixels;
            WidthPixels = o.WidthPixels;
            ScaledDensity = o.ScaledDensity;
            Xdpi = o.Xdpi;
            Ydpi = o.Ydpi;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                // Unknown units give the value back here; Android returns 0.
                default: return value;
            }
        }
    }

    /// <summary>Booleans by int key, kept in key order.</summary>
    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly SortedList<int, bool> _values = new SortedList<int, bool>();

        public SparseBooleanArray()
        {
        }

        public SparseBooleanArray(int initialCapacity)
        {
        }

        public bool Get(int key) => Get(key, false);
        public bool Get(int key, bool valueIfKeyNotFound) => _values.TryGetValue(key, out var v) ? v : valueIfKeyNotFound;
        public void Put(int key, bool value) => _values[key] = value;
        public void Delete(int key) => _values.Remove(key);
        public int Size() => _values.Count;
        public int KeyAt(int index) => _values.Keys[index];
        public bool ValueAt(int index) => _values.Values[index];
        /// <summary>
        /// An absent key gives -1 here, while Android gives a negative insertion index.
        /// </summary>
        public int IndexOfKey(int key) => _values.IndexOfKey(key);
        public void Clear() => _values.Clear();
    }

    public sealed class SizeF : Java.Lang.Object
    {
        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }

        /// <summary>
        /// Floats are formatted with the current culture, so the separator may be a comma, while
        /// Java always uses a dot.
        /// </summary>
        public override string ToString() => Width + "x" + Height;
    }
}
