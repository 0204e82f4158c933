/*
 * Looks a string resource up by name in the app package and returns its text, or null when that
 * text is empty.
 */
using System;

using Chimera.Common;

using Android.App;
using Android.Content;
using Android.Widget;


namespace AlroTec.Android.Utils
{

	class Android_StringProvider : ILocalizedStringProvider
	{
		public Android_StringProvider() { }

		public string GetLocalizedString(string StringID)
		{
			try
			{
				int resId = Application.Context.Resources.GetIdentifier(StringID, "string", Application.Context.PackageName);
				string localizedString = Application.Context.GetString(resId);
				if (localizedString.Length > 0)
				{
					return localizedString;
				}
			}
			catch (Exception)
			{
				//try just returning the non-id version
				var splitString = StringID.Split('_');
				// If the lookup throws, the second underscore-separated part is returned, so
				// "Label_Save" gives "Save"; a name without an underscore comes back unchanged.
				if (splitString.GetUpperBound(0) > 0)
				{ return splitString[1]; }
				return StringID;
			}

			return null;
		}
	}
}
