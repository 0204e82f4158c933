// Stand-in for the Android platform: the reading of the app's layout resources (res/layout/<name>.xml) that
// LayoutInflater does: each element becomes a view of its class, asking the inflater's factory (the activity)
// first; its attributes (id, text, hint, visibility, enabled, checked, tag, src, orientation, layout_*) are
// applied and handed to the view as its IAttributeSet; <fragment> elements create their fragment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public static class LayoutXml
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> _classes = new Dictionary<string, Type>();

        /// <summary>The app's Resources folder (ActivityThread.LoadApp sets it); unset, the app whose Resource class names the id is loaded.</summary>
        public static string ResourcesFolder { get; set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Install()
        {
            LayoutInflater.LayoutReader ??= Read;
            MenuInflater.MenuReader ??= MenuXml.Read;
        }

        /// <summary>The layout's root view with its children, not attached; its layout params come from root, if given.</summary>
        public static View Read(LayoutInflater inflater, int id, ViewGroup root) => Inflate(inflater, Load("layout", id).Root, null, root);

        /// <summary>The resource file of type ("layout", "menu") named by the app's Resource constant whose value is id.</summary>
        internal static XDocument Load(string type, int id)
        {
            if (ResourcesFolder == null || Resources.Table.GetName(id) == null)
                LoadAppOf(id);
            string name = Resources.Table.GetName(id);
            if (name == null || !name.StartsWith(type + "/", StringComparison.Ordinal))
                throw new Resources.NotFoundException(type + " resource ID #0x" + id.ToString("x"));
            string file = Path.Combine(ResourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"), type, name.Substring(type.Length + 1) + ".xml");
            if (!File.Exists(file))
                throw new Resources.NotFoundException(file);
            return XDocument.Load(file);
        }

        /// <summary>Loads the app nobody loaded: the assembly whose Resource class (in its root namespace) names the id.</summary>
        static void LoadAppOf(int id)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || assembly == typeof(View).Assembly)
                    continue;
                var resource = assembly.GetType(assembly.GetName().Name + ".Resource");
                if (resource != null && resource.GetNestedTypes().Any(t => t.GetFields().Any(f => f.IsLiteral && f.GetRawConstantValue() is int v && v == id)))
                {
                    Android.App.ActivityThread.LoadApp(assembly);
                    return;
                }
            }
        }

        static View Inflate(LayoutInflater inflater, XElement element, ViewGroup parent, ViewGroup root)
        {
            var context = inflater.Context;
            var attrs = new XmlAttributeSet(element);
            string name = element.Name.LocalName;
            View view;
            // Only <fragment> gets special handling here. Android also handles <include>, <merge>
            // and <requestFocus> itself, but this stub passes those names to ClassOf as if they
            // were view classes.
            if (name == "fragment")
                view = Fragment(context, attrs, parent);
            else
            {
                view = CreateView(inflater, parent, name, attrs);
                // On Android, each view reads these attributes in its own constructor from the
                // attribute set. This stub also sets them on the view after it is built, including
                // views the factory created, so values those constructors chose are replaced.
                Apply(view, attrs);
                if (view is ViewGroup group)
                    foreach (var child in element.Elements())
                        group.AddView(Inflate(inflater, child, group, null));
            }
            if ((parent ?? root) is ViewGroup owner)
                view.LayoutParameters = LayoutParams(owner, context, attrs);
            return view;
        }

        static View CreateView(LayoutInflater inflater, ViewGroup parent, string name, XmlAttributeSet attrs)
        {
            var view = inflater.Factory is LayoutInflater.IFactory2 factory2
                ? factory2.OnCreateView(parent, name, inflater.Context, attrs)
                : inflater.Factory?.OnCreateView(name, inflater.Context, attrs);
            if (view != null)
                return view;
            var type = ClassOf(name);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null)
                ?? throw new InflateException("Binary XML file: Error inflating class " + name + ": no (Context, IAttributeSet) constructor");
            try
            {
                return (View)ctor.Invoke(new object[] { inflater.Context, attrs });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML file: Error inflating class " + name, e.InnerException);
            }
        }

        /// <summary>
        /// The view class of an element: a framework name (TextView) from android.widget, android.view or android.webkit;
        /// a managed full name (the app's views); else a Java name (android.support.v7.widget.Toolbar) in its binding's namespace.
        /// </summary>
        internal static Type ClassOf(string name)
        {
            lock (_classes)
            {
                if (_classes.TryGetValue(name, out var type))
                    return type;
                var names = name.Contains('.')
                    ? new[] { name, string.Join(".", name.Split('.').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1))) }
                    : new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name };
                type = names.SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(n))).FirstOrDefault(t => t != null)
                    ?? throw new InflateException("Binary XML file: Error inflating class " + name + ": class not found");
                return _classes[name] = type;
            }
        }

        static View Fragment(Context context, XmlAttributeSet attrs, ViewGroup parent)
        {
            string name = attrs.GetAttributeValue(AndroidNs.NamespaceName, "name") ?? attrs.GetAttributeValue(null, "class");
            var activity = ActivityOf(context) ?? throw new InflateException("Binary XML file: <fragment> " + name + " outside an activity");
            var fragment = (Android.App.Fragment)Activator.CreateInstance(ClassOf(name));
            int id = IdOf(attrs.IdAttribute);
            return activity.FragmentManager.AddFragmentFromLayout(fragment, id == View.NoId ? 0 : id, attrs.GetAttributeValue(AndroidNs.NamespaceName, "tag"), parent)
                ?? throw new InflateException("Binary XML file: Fragment " + name + " did not create a view.");
        }

        static Android.App.Activity ActivityOf(Context context)
        {
            while (context is not Android.App.Activity && context is ContextWrapper wrapper)
                context = wrapper.BaseContext;
            return context as Android.App.Activity;
        }

        static void Apply(View view, XmlAttributeSet attrs)
        {
            string ns = AndroidNs.NamespaceName;
            var res = Resources.Of(view.Context);
            if (attrs.IdAttribute != null)
                view.Id = IdOf(attrs.IdAttribute);
            if (attrs.GetAttributeValue(ns, "visibility") != null)
                view.Visibility = (ViewStates)(attrs.GetAttributeIntValue(ns, "visibility", 0) * 4);
            view.Enabled = attrs.GetAttributeBooleanValue(ns, "enabled", view.Enabled);
            if (attrs.GetAttributeValue(ns, "tag") is string tag)
                view.Tag = Text(res, tag);
            if (view is ICheckable checkable)
                checkable.Checked = attrs.GetAttributeBooleanValue(ns, "checked", checkable.Checked);
            if (view is TextView text && attrs.GetAttributeValue(ns, "text") is string value)
                text.Text = Text(res, value);
            if (attrs.GetAttributeValue(ns, "hint") is string hint)
            {
                if (view is TextView hinted)
                    hinted.Hint = Text(res, hint);
                else if (view is Android.Support.Design.Widget.TextInputLayout layout)
                    layout.Hint = Text(res, hint);
            }
            if (view is ImageView image && attrs.GetAttributeResourceValue(ns, "src", 0) is int src && src != 0)
                image.SetImageResource(src);
            if (view is LinearLayout linear && attrs.GetAttributeValue(ns, "orientation") != null)
                linear.Orientation = (Android.Widget.Orientation)attrs.GetAttributeIntValue(ns, "orientation", 0);
        }

        /// <summary>The layout params the parent's class makes, with the element's layout_width/height, weight and RelativeLayout rules.</summary>
        static ViewGroup.LayoutParams LayoutParams(ViewGroup parent, Context context, XmlAttributeSet attrs)
        {
            var type = parent.GetType();
            while (type.GetNestedType("LayoutParams") == null)
                type = type.BaseType;
            var lp = (ViewGroup.LayoutParams)Activator.CreateInstance(type.GetNestedType("LayoutParams"), context, attrs);
            var metrics = Resources.Of(context).DisplayMetrics;
            lp.Width = Size(attrs.GetAttributeValue(AndroidNs.NamespaceName, "layout_width"), metrics);
            lp.Height = Size(attrs.GetAttributeValue(AndroidNs.NamespaceName, "layout_height"), metrics);
            if (lp is LinearLayout.LayoutParams linear && attrs.GetAttributeValue(AndroidNs.NamespaceName, "layout_weight") is string weight)
                linear.Weight = float.Parse(weight, System.Globalization.CultureInfo.InvariantCulture);
            if (lp is RelativeLayout.LayoutParams relative)
                for (int i = 0; i < attrs.AttributeCount; i++)
                {
                    string rule = attrs.GetAttributeName(i), value = attrs.GetAttributeValue(i);
                    rule = rule.StartsWith("layout_to", StringComparison.Ordinal) ? rule.Substring(9) : rule.StartsWith("layout_", StringComparison.Ordinal) ? rule.Substring(7) : null;
                    if (rule != null && Enum.TryParse<LayoutRules>(rule, true, out var verb))
                    {
                        if (value == "true")
                            relative.AddRule(verb);
                        else if (value.StartsWith("@", StringComparison.Ordinal))
                            relative.AddRule(verb, IdOf(value));
                    }
                }
            return lp;
        }

        static int Size(string value, DisplayMetrics metrics)
        {
            switch (value)
            {
                // A missing layout_width or layout_height becomes wrap_content in this stub.
                // Android instead throws, asking for the attribute to be supplied.
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
            }
            // "sp" is trimmed and converted exactly like "dp", with no font scaling. Android
            // scales sp by the user's font size. Only "px" is taken as raw pixels; Android's "in",
            // "mm" and "pt" units are not handled. For example, "16sp" trims to 16 and converts as
            // 16 dip.
            string number = value.TrimEnd('d', 'i', 'p', 's', 'x');
            float size = float.Parse(number, System.Globalization.CultureInfo.InvariantCulture);
            return (int)(value.EndsWith("px", StringComparison.Ordinal) ? size : TypedValue.ApplyDimension(ComplexUnitType.Dip, size, metrics));
        }

        /// <summary>A text attribute: "@string/x" is the string resource (one the app lacks is not found), anything else the text itself.</summary>
        internal static string Text(Resources res, string value)
        {
            if (!value.StartsWith("@", StringComparison.Ordinal) || value.IndexOf('/') < 0)
                return value;
            int id = ResourceId(value);
            return id != 0 ? res.GetString(id) : throw new Resources.NotFoundException("Resource " + value);
        }

        /// <summary>The view id "@+id/x" or "@id/x" names (the app's Resource.Id.x; "@android:id/x" the framework's), else View.NoId.</summary>
        internal static int IdOf(string value)
        {
            int id = value == null ? 0 : ResourceId(value);
            return id == 0 ? View.NoId : id;
        }

        /// <summary>The id of a reference "@[+][android:]type/name": the app's Resource constant of that name, or Android.Resource's; 0 if none.</summary>
        internal static int ResourceId(string reference)
        {
            if (!reference.StartsWith("@", StringComparison.Ordinal) || reference.IndexOf('/') < 0)
                return 0;
            string type = reference.Substring(1, reference.IndexOf('/') - 1).TrimStart('+');
            string name = reference.Substring(reference.IndexOf('/') + 1);
            if (!type.StartsWith("android:", StringComparison.Ordinal))
                return Resources.Table.GetId(type, name);
            // android.R.id.text1 is Android.Resource.Id.Text1 in the binding
            var kind = typeof(Android.Resource).GetNestedType(char.ToUpperInvariant(type[8]) + type.Substring(9));
            string field = string.Concat(name.Split('_').Select(s => s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1)));
            return kind?.GetField(field)?.GetRawConstantValue() is int value ? value : 0;
        }
    }

    /// <summary>An element's attributes as a view's constructor reads them.</summary>
    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        static readonly Dictionary<string, int> Constants = new Dictionary<string, int>
        {
            ["normal"] = 0, ["bold"] = 1, ["italic"] = 2, ["visible"] = 0, ["invisible"] = 1, ["gone"] = 2,
            ["horizontal"] = 0, ["vertical"] = 1
        };

        readonly XAttribute[] _attributes;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
        }

        public int AttributeCount => _attributes.Length;

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceURI, string name) => (string)_attributes.FirstOrDefault(a => a.Name == XName.Get(name, namespaceURI ?? ""));

        public int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue)
        {
            string value = GetAttributeValue(namespaceURI, attribute);
            if (value == null)
                return defaultValue;
            if (value.StartsWith("@", StringComparison.Ordinal))
                return LayoutXml.ResourceId(value);
            if (value.StartsWith("#", StringComparison.Ordinal))
                return unchecked((int)Convert.ToUInt32(value.Substring(1), 16));
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt32(value.Substring(2), 16);
            // flag values such as "bold|italic" are or-ed, as the compiled resource holds them
            return value.Split('|').Aggregate(0, (all, flag) => all | (Constants.TryGetValue(flag.Trim(), out var c) ? c : int.Parse(flag)));
        }

        public bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue)
        {
            string value = GetAttributeValue(namespaceURI, attribute);
            return value == null ? defaultValue : value == "true";
        }

        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            string value = GetAttributeValue(namespaceURI, attribute);
            int id = value == null ? 0 : LayoutXml.ResourceId(value);
            return id == 0 ? defaultValue : id;
        }

        public string IdAttribute => GetAttributeValue(LayoutXml.AndroidNs.NamespaceName, "id");

        public string StyleAttribute => GetAttributeValue(null, "style");
    }
}
