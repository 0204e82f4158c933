// Stand-in for the Android platform: java.util.regex Pattern and Matcher on System.Text.RegularExpressions.
namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex _regex;

        Pattern(string regex)
        {
            _regex = new System.Text.RegularExpressions.Regex(regex);
        }

        public static Pattern Compile(string regex)
        {
            return new Pattern(regex);
        }

        public Matcher Matcher(string input)
        {
            return new Matcher(_regex, input);
        }
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex _regex;
        readonly string _input;
        System.Text.RegularExpressions.Match _match;

        internal Matcher(System.Text.RegularExpressions.Regex regex, string input)
        {
            _regex = regex;
            _input = input;
        }

        /// <summary>Finds the next match after the previous one.</summary>
        public bool Find()
        {
            _match = _match == null ? _regex.Match(_input) : _match.NextMatch();
            return _match.Success;
        }

        /// <summary>The text of the group in the last match; throws when there was none, as Java's does.</summary>
        public string Group(int group)
        {
            if (_match == null || !_match.Success)
                throw new System.InvalidOperationException("No match found");
            var g = _match.Groups[group];
            return g.Success ? g.Value : null;
        }
    }
}
