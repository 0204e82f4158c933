/*
 * Parses a URL query string into a dictionary of URL-decoded names and values. The public
 * overloads check their arguments, drop one leading '?', and pass the text to the internal parser,
 * which splits on '&' and on the first '=' of each pair. The returned collection's ToString joins
 * the pairs back as name=value with '&'.
 */
using System.Collections.Generic;
using System.Text;

namespace PortableRazor.Web
{
    /// <summary>
    /// Parses into a Dictionary, so a repeated name, or more than one entry without "=", keeps
    /// the last value.
    /// </summary>
    public sealed class HttpUtility
    {
        public static Dictionary<string, string> ParseQueryString(string query)
        {
            return ParseQueryString(query, Encoding.UTF8);
        }

        public static Dictionary<string, string> ParseQueryString(string query, Encoding encoding)
        {
            if (query == null)
                throw new System.ArgumentNullException("query");
            if (encoding == null)
                throw new System.ArgumentNullException("encoding");
            // An empty query or a lone '?' yields an empty collection.
            if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
                return new HttpQSCollection();
            if (query[0] == '?')
                query = query.Substring(1);

            Dictionary<string, string> result = new HttpQSCollection();
            ParseQueryString(query, encoding, result);
            return result;
        }

        internal static void ParseQueryString(string query, Encoding encoding, Dictionary<string,string> result)
        {
            if (query.Length == 0)
                return;

            // HTML entities are decoded before splitting, so "&amp;" acts as a pair separator.
            string decoded = System.Net.WebUtility.HtmlDecode(query);
            int decodedLength = decoded.Length;
            int namePos = 0;
            bool first = true;
            // A trailing "&" makes namePos equal the length, which ends the loop.
            while (namePos < decodedLength)
            {
                int valuePos = -1, valueEnd = -1;
                // Finds the first '=' and the next '&'; any later '=' stays in the value, so
                // "a=b=c" gives a → "b=c".
                for (int q = namePos; q < decodedLength; q++)
                {
                    if (valuePos == -1 && decoded[q] == '=')
                    {
                        valuePos = q + 1;
                    }
                    else if (decoded[q] == '&')
                    {
                        valueEnd = q;
                        break;
                    }
                }

                // A second leading '?' on the first pair is also dropped, so "??a=1" ends as a →
                // 1.
                if (first)
                {
                    first = false;
                    if (decoded[namePos] == '?')
                        namePos++;
                }

                string name;
                // A pair without "=" is stored under an empty key.
                if (valuePos == -1)
                {
                    name = string.Empty;
                    valuePos = namePos;
                }
                else
                {
                    // The name stops one character before valuePos, which leaves out the '='.
                    name = System.Net.WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
                }
                // With no further '&' this is the last pair: the value runs to the end and namePos
                // is set to -1 to end the loop. Example: "a=1&b=x%20y" gives a → 1, then b → "x
                // y".
                if (valueEnd < 0)
                {
                    namePos = -1;
                    valueEnd = decoded.Length;
                }
                else
                {
                    namePos = valueEnd + 1;
                }
                string value = System.Net.WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

                result[name] = value;
                if (namePos == -1)
                    break;
            }
        }

        /// <summary>
        /// ToString writes keys and values as stored, without re-encoding, and trims the final
        /// '&amp;'.
        /// </summary>
        sealed class HttpQSCollection : Dictionary<string, string>
        {
            public override string ToString()
            {
                if (Count == 0)
                    return string.Empty;
                StringBuilder sb = new StringBuilder();
                foreach (string key in Keys)
                {
                    sb.AppendFormat("{0}={1}&", key, this[key]);
                }
                if (sb.Length > 0)
                    sb.Length--;
                return sb.ToString();
            }
        }
    }
}
