namespace IXVEVO.DeveloperSettings.Abstractions
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// A wrapper for the app developer settings definition xml file.
    /// </summary>
    public interface IDeveloperSettings
    {
        /// <summary>
        /// Determines whether logging is enabled.
        /// </summary>
        bool IsLoggingEnabled { get; }

        /// <summary>
        /// Determines whether debug output is enabled.
        /// </summary>
        bool IsDebugOutputEnabled { get; }

        /// <summary>
        /// maximum log level number
        /// </summary>
        int MaxLogLevel { get; }

        /// <summary>
        /// Returns true if in Test Mode
        /// </summary>
        bool IsTestMode { get; }

        /// <summary>
        /// Returns true if OfficeMode is ON
        /// </summary>
        bool IsOfficeModeOn { get; }

        /// <summary>
        /// Returns true if in PhoneMode
        /// </summary>
        bool IsPhoneMode { get; }

        /// <summary>
        /// Returns true if in prototype mode
        /// </summary>
        bool IsPrototypeMode { get; }

        /// <summary>
        /// Returns true if in MNS test server mode
        /// </summary>
        bool IsMnsTestServerMode { get; }

        /// <summary>
        /// Returns true if in ARS test server mode
        /// </summary>
        bool IsArsTestServerMode { get; }

        /// <summary>
        /// Returns true if in AwcByBLEOnly mode
        /// </summary>
        bool IsAwcByBleOnlyMode { get; }

        /// <summary>
        /// Check if a given specified misc feature is enabled
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        bool IsMiscFeatureEnabled(MiscFeature feature);

        /// <summary>
        /// Check if OOBE logging is enabled
        /// </summary>
        bool IsOobeLoggingEnabled { get; }

        /// <summary>
        /// OWS server type
        /// </summary>
        owsServerTypes OwsServerSetting { get; }

        /// <summary>
        /// skip OWS complete checking
        /// </summary>
        bool IsSkipOwsCompleted { get; }

        /// <summary>
        /// Returns the full path of the developer settings folder.
        /// </summary>
        Func<string> GetDeveloperSettingsFolder { get; }

        /// <summary>
        /// Initializes the developer settings object.
        /// </summary>
        /// <param name="appName">Name of the app.</param>
        /// <param name="context">Platform specific context</param>
        Task Initialize(string appName, object context);

        /// <summary>
        /// Methods to update maxloglevel
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        Task UpdateMaxLogLevelValue(int value);

        /// <summary>
        /// Update the LoggingEnabled value on the developer settings object.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        Task UpdateLoggingEnabledValue(bool isEnabled);

        /// <summary>
        /// Update the DebugOutputEnabled value on the developer settings object.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        Task UpdateDebugOutputEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update Test Mode flag
        /// </summary>
        Task UpdateTestModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update Office Mode flag
        /// </summary>
        Task UpdateOfficeModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update Phone Mode flag
        /// </summary>
        Task UpdatePhoneModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update Prototype Mode flag
        /// </summary>
        Task UpdatePrototypeModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update MNS Test Server Mode flag
        /// </summary>
        Task UpdateMnsTestServerModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update ARS Test Server Mode flag
        /// </summary>
        Task UpdateArsTestServerModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update AwcByBLEOnly Mode flag
        /// </summary>
        Task UpdateAwcByBleOnlyModeEnabledValue(bool isEnabled);

        /// <summary>
        /// Method to update OWS server type
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        Task UpdateOwsServerValue(owsServerTypes value);

        /// <summary>
        /// Change the value of the specified enum feature
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="isEnabled"></param>
        /// <returns></returns>
        Task UpdateMiscFeatureValue(MiscFeature feature, bool isEnabled);

        /// <summary>
        /// Creates the settings XML.
        /// </summary>
        Task CreateSettingsXml();

        /// <summary>
        /// Creates the settings XML from dev settings.
        /// </summary>
        /// <param name="devSettings">The dev settings.</param>
        Task CreateSettingsXmlFromDevSettings(DevSettings devSettings);

        /// <summary>
        /// Resets to the defaults.
        /// </summary>
        /// <returns>True if there was something to reset</returns>
        Task<bool> ResetDefaults();
    }
}
