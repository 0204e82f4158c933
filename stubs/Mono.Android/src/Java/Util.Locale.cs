// Stand-in for the Android platform: java.util.Locale, from the machine's current culture.
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly CultureInfo _culture;

        public Locale(string language)
            : this(language, "")
        {
        }

        public Locale(string language, string country)
        {
            // Kept as given, unlike Java, which lowercases the language and uppercases the
            // country.
            Language = language ?? "";
            Country = country ?? "";
            try { _culture = CultureInfo.GetCultureInfo(Country.Length > 0 ? Language + "-" + Country : Language); }
            catch (CultureNotFoundException) { _culture = CultureInfo.InvariantCulture; }
        }

        public static Locale Default
        {
            get
            {
                var c = CultureInfo.CurrentCulture;
                string name = c.Name;
                int dash = name.IndexOf('-');
                return dash < 0 ? new Locale(name) : new Locale(name.Substring(0, dash), name.Substring(dash + 1));
            }
        }

        public string Language { get; }
        public string Country { get; }
        /// <summary>
        /// DisplayName can include the country ("English (United States)"), unlike Java's
        /// getDisplayLanguage, which gives the language alone.
        /// </summary>
        public string DisplayLanguage => _culture.DisplayName;

        /// <summary>language_COUNTRY, as Java writes it.</summary>
        public override string ToString() => Country.Length > 0 ? Language + "_" + Country : Language;
    }
}
