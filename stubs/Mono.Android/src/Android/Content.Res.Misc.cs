// Stand-in for the Android platform: android.content.res Resources and Configuration.
// The app's values (strings, integers, dimensions, colours) are kept in one ResourceTable, filled by
// whoever loads the app's resource files; a value nobody loaded is "not found", as on Android.
using System;
using System.Collections.Generic;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation = Orientation.Portrait;
        public Java.Util.Locale Locale = Java.Util.Locale.Default;
        public float FontScale = 1f;
        /// <summary>
        /// A Configuration made by the Resources constructor leaves ScreenWidthDp and
        /// ScreenHeightDp at 0. Android fills them from the display, which would be 360 x 640 dp
        /// for the default 1080 x 1920 metrics at density 3.
        /// </summary>
        public int ScreenWidthDp;
        public int ScreenHeightDp;
        public int DensityDpi;

        public Configuration()
        {
        }

        public Configuration(Configuration o)
        {
            SetTo(o);
        }

        public void SetTo(Configuration o)
        {
            Orientation = o.Orientation;
            Locale = o.Locale;
            FontScale = o.FontScale;
            ScreenWidthDp = o.ScreenWidthDp;
            ScreenHeightDp = o.ScreenHeightDp;
            DensityDpi = o.DensityDpi;
        }
    }

    /// <summary>The app's resources: each value by id, and each id by type and name.</summary>
    public sealed class ResourceTable
    {
        readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        /// <summary>Names the id (type "string", "layout", "id"...); value is the resource's value, if it has one.</summary>
        public void Add(string type, string name, int id, object value = null)
        {
            _ids[type + "/" + name] = id;
            _names[id] = type + "/" + name;
            if (value != null)
                _values[id] = value;
        }

        public void SetValue(int id, object value) => _values[id] = value;

        public bool TryGetValue(int id, out object value) => _values.TryGetValue(id, out value);

        public int GetId(string type, string name) => _ids.TryGetValue(type + "/" + name, out var id) ? id : 0;

        /// <summary>"type/name" of the id, or null.</summary>
        public string GetName(int id) => _names.TryGetValue(id, out var name) ? name : null;

        static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>
        {
            ["Animation"] = "anim", ["Array"] = "array", ["Attribute"] = "attr", ["Boolean"] = "bool", ["Color"] = "color",
            ["Dimension"] = "dimen", ["Drawable"] = "drawable", ["Id"] = "id", ["Integer"] = "integer", ["Interpolator"] = "interpolator",
            ["Layout"] = "layout", ["Menu"] = "menu", ["Mipmap"] = "mipmap", ["Raw"] = "raw", ["String"] = "string", ["Style"] = "style", ["Xml"] = "xml"
        };

        /// <summary>
        /// Names each id of the app's Resource class (its nested classes String, Layout, Id...) and reads the values
        /// of resourcesFolder/values/*.xml (string, integer, color, dimen, bool, string-array) under those names;
        /// a value that refers to another (@color/x) takes that one's value.
        /// </summary>
        public void Load(Type resourceClass, string resourcesFolder)
        {
            foreach (var nested in resourceClass.GetNestedTypes())
            {
                if (!Kinds.TryGetValue(nested.Name, out var kind))
                    continue;
                foreach (var field in nested.GetFields(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Static))
                    if (field.FieldType == typeof(int))
                        Add(kind, field.Name, (int)field.GetValue(null));
            }
            string values = global::System.IO.Path.Combine(resourcesFolder, "values");
            if (!global::System.IO.Directory.Exists(values))
                return;
            var refs = new List<(int Id, string Ref)>();
            foreach (var file in global::System.IO.Directory.GetFiles(values, "*.xml"))
                foreach (var e in global::System.Xml.Linq.XDocument.Load(file).Root.Elements())
                {
                    string kind = e.Name.LocalName == "string-array" ? "array" : e.Name.LocalName;
                    string name = (string)e.Attribute("name");
                    int id = name == null ? 0 : GetId(kind, name);
                    if (id == 0)
                        continue;
                    if (kind == "array")
                        SetValue(id, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(e.Elements("item"), i => i.Value)));
                    else if (e.Value.StartsWith("@", StringComparison.Ordinal))
                        refs.Add((id, e.Value.Trim()));
                    else if (kind == "string" || kind == "color" || kind == "dimen" || kind == "integer" || kind == "bool")
                        SetValue(id, kind == "string" ? e.Value : e.Value.Trim());
                }
            foreach (var (id, reference) in refs)
            {
                var parts = reference.Substring(1).Split('/');
                if (parts.Length == 2 && TryGetValue(GetId(parts[0], parts[1]), out var value))
                    SetValue(id, value);
            }
        }
    }

    public class Resources : Java.Lang.Object
    {
        static Resources _system;

        /// <summary>The one app package's values.</summary>
        public static ResourceTable Table { get; } = new ResourceTable();

        public Resources(AssetManager assets, DisplayMetrics metrics, Configuration config)
        {
            Assets = assets;
            DisplayMetrics = metrics ?? DefaultMetrics();
            Configuration = config ?? new Configuration { DensityDpi = DisplayMetrics.DensityDpi };
        }

        /// <summary>The device's screen: a 1080 x 1920 phone at 480 dpi.</summary>
        static DisplayMetrics DefaultMetrics() => new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Density = 3f,
            DensityDpi = 480,
            ScaledDensity = 3f,
            Xdpi = 480f,
            Ydpi = 480f
        };

        /// <summary>
        /// System reads the same app Table as any other instance. On Android, Resources.getSystem
        /// holds only the framework's resources and throws NotFoundException for the app's ids.
        /// </summary>
        public static Resources System => _system ??= new Resources(null, null, null);

        /// <summary>The resources a context gives its views, fragments and dialogs.</summary>
        internal static Resources Of(Context context) => context?.Resources ?? System;

        public AssetManager Assets { get; }
        public virtual DisplayMetrics DisplayMetrics { get; }
        public virtual Configuration Configuration { get; }

        object Value(int id, string kind)
        {
            if (Table.TryGetValue(id, out var value))
                return value;
            throw new NotFoundException(kind + " resource ID #0x" + id.ToString("x"));
        }

        public virtual string GetString(int id) => Convert.ToString(Value(id, "String"), global::System.Globalization.CultureInfo.InvariantCulture);

        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            // Java's %s, %d and %1$s... in the order given.
            int next = 0;
            var args = formatArgs ?? new Java.Lang.Object[0];
            // Only %s, %d and %f are replaced, each with an optional n$ index. For example, "%2$s
            // of %1$s" with ("a", "b") gives "b of a". Other conversions such as %x, %.2f or %%
            // are left as written, and so is a placeholder with no matching argument. Java's
            // String.format would format those conversions or throw for a missing argument.
            return global::System.Text.RegularExpressions.Regex.Replace(GetString(id), @"%(?:(\d+)\$)?[sdf]", m =>
            {
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                return index < args.Length ? Convert.ToString(args[index]) : m.Value;
            });
        }

        public virtual string[] GetStringArray(int id) => (string[])Value(id, "Array");

        /// <summary>A colour resource as ARGB: "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB", or a number.</summary>
        public virtual int GetColor(int id)
        {
            var value = Value(id, "Color");
            if (value is string s && s.StartsWith("#", StringComparison.Ordinal))
            {
                string hex = s.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                    hex = string.Concat(global::System.Linq.Enumerable.Select(hex, c => new string(c, 2)));
                uint argb = uint.Parse(hex, global::System.Globalization.NumberStyles.HexNumber);
                if (hex.Length == 6)
                    argb |= 0xff000000;
                return unchecked((int)argb);
            }
            return Convert.ToInt32(value, global::System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>An int-typed value: an integer, or a colour (its ARGB), as Android's getInteger reads both.</summary>
        public virtual int GetInteger(int id) => Value(id, "Integer") is string s && s.StartsWith("#", StringComparison.Ordinal) ? GetColor(id) : Convert.ToInt32(Value(id, "Integer"), global::System.Globalization.CultureInfo.InvariantCulture);

        public virtual bool GetBoolean(int id) => Convert.ToBoolean(Value(id, "Boolean"), global::System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>A dimension in pixels: a value kept in dp is scaled by the screen density.</summary>
        public virtual float GetDimension(int id)
        {
            var value = Value(id, "Dimension");
            if (value is string s)
            {
                s = s.Trim();
                foreach (var (suffix, unit) in new[] { ("dip", ComplexUnitType.Dip), ("dp", ComplexUnitType.Dip), ("sp", ComplexUnitType.Sp), ("px", ComplexUnitType.Px), ("pt", ComplexUnitType.Pt), ("in", ComplexUnitType.In), ("mm", ComplexUnitType.Mm) })
                    if (s.EndsWith(suffix, StringComparison.Ordinal))
                        return TypedValue.ApplyDimension(unit, float.Parse(s.Substring(0, s.Length - suffix.Length), global::System.Globalization.CultureInfo.InvariantCulture), DisplayMetrics);
                return float.Parse(s, global::System.Globalization.CultureInfo.InvariantCulture);
            }
            return Convert.ToSingle(value, global::System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 px gives 2, while Android's (int)(f + 0.5)
        /// gives 3. Android also turns a nonzero value that rounds to 0, such as 0.3 px, into 1 or
        /// -1; here it stays 0.
        /// </summary>
        public virtual int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        public virtual int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        /// <summary>The id of the named resource, or 0; name may be "type/name" or "package:type/name".</summary>
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            // The package part and defPackage are both ignored, and the one Table is searched. So
            // "android:string/ok" finds the app's own string/ok here, while Android looks the name
            // up in the named package.
            int colon = name.IndexOf(':');
            if (colon >= 0)
                name = name.Substring(colon + 1);
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                defType = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            return Table.GetId(defType, name);
        }

        public virtual string GetResourceEntryName(int resid)
        {
            var name = Table.GetName(resid) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
            return name.Substring(name.IndexOf('/') + 1);
        }

        public virtual string GetResourceTypeName(int resid)
        {
            var name = Table.GetName(resid) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
            return name.Substring(0, name.IndexOf('/'));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException()
            {
            }

            public NotFoundException(string name)
                : base(name)
            {
            }
        }
    }
}
