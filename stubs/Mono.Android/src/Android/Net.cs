// Stand-in for the Android platform: android.net.Uri (parsed as a hierarchical URI: scheme, authority, path, query, fragment).
using System;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        public static Uri Parse(string uriString)
        {
            return new StringUri(uriString);
        }

        /// <summary>
        /// The path is put in as it stands; Android percent-encodes it, so a space in the path
        /// stays a space in ToString here.
        /// </summary>
        public static Uri FromFile(Java.IO.File file) => Parse("file://" + file.AbsolutePath);

        public abstract string Scheme { get; }
        public abstract string Authority { get; }
        public abstract string Path { get; }
        public abstract string Query { get; }
        public abstract string Fragment { get; }
        public abstract string LastPathSegment { get; }

        public string Host
        {
            get
            {
                string a = Authority;
                if (a == null) return null;
                int at = a.LastIndexOf('@');
                if (at >= 0) a = a.Substring(at + 1);
                int colon = a.LastIndexOf(':');
                return colon >= 0 && a.IndexOf(']') < colon ? a.Substring(0, colon) : a;
            }
        }

        /// <summary>The first value of a query parameter, decoded, or null.</summary>
        public string GetQueryParameter(string key)
        {
            // A URI that is not hierarchical gives null here; Android throws
            // UnsupportedOperationException.
            string q = Query;
            if (q == null) return null;
            foreach (var part in q.Split('&'))
            {
                int eq = part.IndexOf('=');
                string name = System.Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                if (name == key)
                    return eq < 0 ? "" : System.Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        public override bool Equals(object obj) => obj is Uri u && u.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();

        sealed class StringUri : Uri
        {
            readonly string _uri;
            readonly string _scheme, _ssp, _fragment;

            public StringUri(string uri)
            {
                _uri = uri;
                int hash = uri.IndexOf('#');
                _fragment = hash >= 0 ? uri.Substring(hash + 1) : null;
                string rest = hash >= 0 ? uri.Substring(0, hash) : uri;
                int colon = rest.IndexOf(':');
                int slash = rest.IndexOf('/');
                if (colon > 0 && (slash < 0 || colon < slash))
                {
                    _scheme = rest.Substring(0, colon);
                    _ssp = rest.Substring(colon + 1);
                }
                else
                    _ssp = rest;
            }

            bool Hierarchical => _scheme == null || _ssp.StartsWith("/", StringComparison.Ordinal);

            string AfterAuthority
            {
                get
                {
                    if (!_ssp.StartsWith("//", StringComparison.Ordinal))
                        return _ssp;
                    int end = _ssp.IndexOfAny(new[] { '/', '?' }, 2);
                    return end < 0 ? "" : _ssp.Substring(end);
                }
            }

            public override string Scheme => _scheme;

            public override string Authority
            {
                get
                {
                    if (!_ssp.StartsWith("//", StringComparison.Ordinal))
                        return null;
                    int end = _ssp.IndexOfAny(new[] { '/', '?' }, 2);
                    return end < 0 ? _ssp.Substring(2) : _ssp.Substring(2, end - 2);
                }
            }

            public override string Path
            {
                get
                {
                    if (!Hierarchical) return null;
                    string p = AfterAuthority;
                    int q = p.IndexOf('?');
                    return System.Uri.UnescapeDataString(q >= 0 ? p.Substring(0, q) : p);
                }
            }

            /// <summary>
            /// Left encoded here, as are Authority and Fragment; Android's Query, Authority and
            /// Fragment give decoded text.
            /// </summary>
            public override string Query
            {
                get
                {
                    if (!Hierarchical) return null;
                    string p = AfterAuthority;
                    int q = p.IndexOf('?');
                    return q >= 0 ? p.Substring(q + 1) : null;
                }
            }

            public override string Fragment => _fragment;

            public override string LastPathSegment
            {
                get
                {
                    string p = Path;
                    if (string.IsNullOrEmpty(p)) return null;
                    // Split after decoding: for /a%2Fb this gives b, where Android decodes each
                    // segment and gives a/b.
                    var segments = p.Split('/', StringSplitOptions.RemoveEmptyEntries);
                    return segments.Length == 0 ? null : segments[segments.Length - 1];
                }
            }

            public override string ToString()
            {
                return _uri;
            }
        }
    }
}
