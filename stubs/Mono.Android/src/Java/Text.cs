// Stand-in for the Android platform: java.text.DateFormat, formatting in the device's time zone.
namespace Java.Text
{
    public abstract class Format : Java.Lang.Object
    {
    }

    public abstract class DateFormat : Format
    {
        public abstract string Format(Java.Util.Date date);
    }

    /// <summary>Formats with a .NET date pattern in the current culture.</summary>
    public class SimpleDateFormat : DateFormat
    {
        readonly string _pattern;

        public SimpleDateFormat(string pattern)
        {
            _pattern = pattern;
        }

        public override string Format(Java.Util.Date date) => date.ToLocalDateTime().ToString(_pattern, System.Globalization.CultureInfo.CurrentCulture);
    }
}
