namespace IXVEVO.DeveloperSettings.Abstractions
{
	/// <summary>
	/// IXVEVO.Settings:: Developer Settings
	/// </summary>
	public class DeveloperSettingsDefinitions
	{
		/// <summary>
		/// The developer settings file name.
		/// </summary>
		public static string DeveloperSettingsFile = "LoggingData.xml";
	}
}
