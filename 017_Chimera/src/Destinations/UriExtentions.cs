/*
 * Extension methods that read values from a URI: one scans the path and query with a regex, the
 * other pulls id_token from the raw string, fragment included.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Chimera.Destinations
{
	public static class UriExtentions
	{
		private static readonly Regex _regex = new Regex("[?&](\\w[\\w.]*)=([^?&]+)");

		public static IReadOnlyDictionary<string, string> ParseQueryString(this Uri uri)
		{
			var match = _regex.Match(uri.PathAndQuery);
			var paramaters = new Dictionary<string, string>();

			while (match.Success)
			{
				// A repeated key keeps its last value, so ?a=1&a=2 gives a=2.
				paramaters[match.Groups[1].Value] = match.Groups[2].Value;
				match = match.NextMatch();
			}
			return paramaters;
		}

		public static string ParseIdToken(this Uri uri)
		{
			string idToken = String.Empty;
			if (uri.OriginalString.Contains("id_token="))
			{
				// Adding 8 lands on the '=' sign; for x#id_token=abc&y that is index 10 and '&' is
				// at 14, so Substring(11, 3) yields abc.
				int idTokenIndex = uri.OriginalString.IndexOf("id_token=")+8;
				int idEndIndex = uri.OriginalString.IndexOf("&", idTokenIndex);
				if (idEndIndex < 0)
				{
					idEndIndex = uri.OriginalString.Length;
				}
				idToken = uri.OriginalString.Substring(idTokenIndex+1, idEndIndex - idTokenIndex -1);
			}

			return idToken;
		}
    }
}
