/*
 * Holds developer switches (logging, test and server modes, feature flags) that are read from an
 * XML file, and writes changes back to that file. Call Initialize with an app name and context
 * first. Reading tries the per-app file in the settings folder, then a copy bundled in the app
 * assets, and keeps the current values if neither parses. Each Update method loads the file,
 * applies one change through UpdateDeveloperSettingsValue, saves it and reloads the properties,
 * but only when the file already exists; CreateSettingsXml and CreateSettingsXmlFromDevSettings
 * create that file. A shared instance is reached through Default.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

using IXVEVO.DeveloperSettings.Abstractions;

namespace IXVEVO.DeveloperSettings
{
    public class DeveloperSettings : IDeveloperSettings
    {
        /// <summary>
        /// Rebuilt on every access from the current _appName. The folder lookup throws
        /// InvalidOperationException while no app name is set, so anything that touches this before
        /// Initialize(appName, context) either fails or lands in a catch.
        /// </summary>
        private string SettingsFile => Path.Combine(GetDeveloperSettingsFolder(), DeveloperSettingsDefinitions.DeveloperSettingsFile);
        /// <summary>
        /// Backing field for Default. It is created on first read unless a caller has assigned its
        /// own implementation.
        /// </summary>
        private static IDeveloperSettings _default;
        private string _appName;
        private object _context;
        /// <summary>
        /// Feature list from the last successful load; null means no feature counts as enabled.
        /// </summary>
        private MiscFeature[] _enabledMiscFeatures;

        public static IDeveloperSettings Default
        {
            get { return _default ?? (_default = new DeveloperSettings()); }
            set => _default = value;
        }

        /// <summary>
        /// Built-in defaults, used until a file loads and copied by ResetDefaults. They differ from
        /// the file CreateSettingsXml writes, which turns logging off and picks the mock server.
        /// </summary>
        public DeveloperSettings()
        {
            IsLoggingEnabled = true;
            MaxLogLevel = 10;
            IsTestMode = false;
            IsOfficeModeOn = false;
            IsPhoneMode = false;
            IsPrototypeMode = false;
            IsMnsTestServerMode = false;
            IsArsTestServerMode = false;
            IsAwcByBleOnlyMode = false;
            IsOobeLoggingEnabled = true;
            _appName = null;
            _context = null;
            OwsServerSetting = owsServerTypes.main;
        }

        public bool IsLoggingEnabled { get; private set; }
        public bool IsDebugOutputEnabled { get; private set; }
        public int MaxLogLevel { get; private set; }
        public bool IsTestMode { get; private set; }
        public bool IsOfficeModeOn { get; private set; }
        public bool IsPhoneMode { get; private set; }
        public bool IsPrototypeMode { get; private set; }
        public bool IsMnsTestServerMode { get; private set; }
        public bool IsArsTestServerMode { get; private set; }
        public bool IsAwcByBleOnlyMode { get; private set; }

        public bool IsMiscFeatureEnabled(MiscFeature feature)
        {
            // Does a linear scan over the loaded array; it returns false both when nothing was
            // loaded and when the feature is absent.
            return _enabledMiscFeatures != null && _enabledMiscFeatures.Contains(feature);
        }

        public bool IsOobeLoggingEnabled { get; private set; }
        public owsServerTypes OwsServerSetting { get; private set; }
        public bool IsSkipOwsCompleted { get; private set; }

        /// <summary>
        /// Exposed as a delegate so the folder is resolved from _appName at call time rather than
        /// when the object is built.
        /// </summary>
        public Func<string> GetDeveloperSettingsFolder => () => DeveloperSettingsUtils.GetDeveloperSettingsFolder(_appName);

        /// <summary>
        /// Initialize the developer settings.
        /// In Android we need the application context to access the IO settings files
        /// </summary>
        /// <param name="appName">The application name</param>
        /// <param name="context">The application context</param>
        public async Task Initialize(string appName, object context)
        {
            // A null argument keeps the earlier value, so the internal reload calls can pass the
            // stored name and context back in without losing them.
            _appName = appName ?? _appName;
            _context = context ?? _context;
            await Initialize();
        }

        public async Task UpdateMaxLogLevelValue(int value)
        {
            // Every Update method has this shape: the lambda edits one field of the deserialized
            // DevSettings, and UpdateDeveloperSettingsValue saves and reloads it. None of them has
            // any effect when the settings file does not exist yet.
            await UpdateDeveloperSettingsValue(settings => { settings.Logging.MaxLogLevel = value; });
        }

        public async Task UpdateLoggingEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Logging.Enabled = isEnabled; });
        }

        public async Task UpdateDebugOutputEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.DebugOutput = isEnabled; });
        }

        public async Task UpdateTestModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.TestMode = isEnabled; });
        }

        public async Task UpdateOfficeModeEnabledValue(bool isEnabled)
        {
           await UpdateDeveloperSettingsValue(settings => { settings.Misc.IsOfficeModeOn = isEnabled; });
        }

        public async Task UpdatePhoneModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.PhoneMode = isEnabled; });
        }

        public async Task UpdatePrototypeModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.PrototypeMode = isEnabled; });
        }

        public async Task UpdateMnsTestServerModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.MnsTestServerMode = isEnabled; });
        }

        public async Task UpdateArsTestServerModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.ArsTestServerMode = isEnabled; });
        }

        public async Task UpdateAwcByBleOnlyModeEnabledValue(bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Misc.AwcByBleOnlyMode = isEnabled; });
        }

        public async Task UpdateOwsServerValue(owsServerTypes value)
        {
            await UpdateDeveloperSettingsValue(settings => { settings.Servers.OwsServer = value; });
        }

        public async Task UpdateMiscFeatureValue(MiscFeature feature, bool isEnabled)
        {
            await UpdateDeveloperSettingsValue(settings =>
            {
                // Enabling appends only when the feature is absent, so this never adds a
                // duplicate. For example, [A] plus B gives [A, B], and enabling A again leaves
                // [A], though the file is still rewritten.
                if (isEnabled)
                {
                    //add it
                    if (settings.Misc.MiscFeatures == null || !settings.Misc.MiscFeatures.Contains(feature))
                    {
                        var features = settings.Misc.MiscFeatures?.ToList() ?? new System.Collections.Generic.List<MiscFeature>();
                        features.Add(feature);
                        settings.Misc.MiscFeatures = features.ToArray();

                    }
                }
                else if (!isEnabled)
                {
                    //remove it
                    if (settings.Misc.MiscFeatures != null && settings.Misc.MiscFeatures.Contains(feature))
                    {
                        // List.Remove drops only the first match. For example, disabling A in [A,
                        // B] saves [B]; disabling a feature that is not present changes nothing.
                        var features = settings.Misc.MiscFeatures.ToList();
                        features.Remove(feature);
                        settings.Misc.MiscFeatures = features.ToArray();
                    }
                }                
            });
        }

        /// <summary>
        /// Returns true when either source parsed. The user file in the settings folder wins, and
        /// the bundled asset copy is tried only if that read failed. When both fail, the properties
        /// keep whatever values they had, which are the constructor defaults on a fresh instance.
        /// </summary>
        private async Task<bool> Initialize()
        {
            bool success = false;

            // The file work runs on a pool thread. success is set inside the lambda and read only
            // after the await, so the result reflects both attempts.
            await Task.Run(() =>
            {
                try
                {
                    using (Stream stream = File.OpenRead(SettingsFile))
                    {
                        if (stream != null)
                        {
                            success = GetAllApplicationSettings(stream);
                        }
                    }
                }
                catch (Exception)
                {
                    //file does not exist or there was an issue serializing it, so just use defaults.
                }

                if (!success)
                {
                    try
                    {
                        //Try to load the xml file from the installation folder (its in the Assets)
                        using (Stream stream = DeveloperSettingsUtils.GetInstallFolderSettingsStream(DeveloperSettingsDefinitions.DeveloperSettingsFile, _context))
                        {
                            // The asset helper yields null when there is no Android Context, which
                            // skips parsing and leaves success false.
                            if (stream != null)
                            {
                                success = GetAllApplicationSettings(stream);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //file does not exist or there was an issue serializing it, so just use defaults.                                 
                    }
                }
            });
            return success;
        }

        /// <summary>
        /// Deserializes one stream and, only if that yields a DevSettings, copies every value into
        /// the properties at once. On failure nothing changes, so a later fallback source can still
        /// apply.
        /// </summary>
        private bool GetAllApplicationSettings(Stream stream)
        {
            bool success = false;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DevSettings));
            DevSettings settings = null;
            try
            {                
                settings = xmlSerializer.Deserialize(stream) as DevSettings;

                if (settings != null)
                {
                    success = true;
                }
            }
            catch (Exception)
            {
                //couldn't read the settings file; just use the defaults
            }

            if (success)
            {
                IsDebugOutputEnabled = settings.DebugOutput;
                IsLoggingEnabled = settings.Logging.Enabled;
                IsOobeLoggingEnabled = settings.Logging.OobeLogging;
                MaxLogLevel = settings.Logging.MaxLogLevel;
                IsTestMode = settings.Misc.TestMode;
                IsPhoneMode = settings.Misc.PhoneMode;
                IsPrototypeMode = settings.Misc.PrototypeMode;
                IsMnsTestServerMode = settings.Misc.MnsTestServerMode;
                IsArsTestServerMode = settings.Misc.ArsTestServerMode;
                IsAwcByBleOnlyMode = settings.Misc.AwcByBleOnlyMode;
                IsOfficeModeOn = settings.Misc.IsOfficeModeOn;
                _enabledMiscFeatures = settings.Misc.MiscFeatures;
                IsSkipOwsCompleted = settings.SkipOWSCompleteCheck;
                OwsServerSetting = settings.Servers.OwsServer;
            }

            return success;
        }

        /// <summary>
        /// Does a read-modify-write of the settings file: deserialize, apply the edit, overwrite
        /// with FileMode.Create (which truncates the old content), then reload through Initialize
        /// so the properties match the file. When the file is missing the edit is dropped, and
        /// exceptions inside the try are swallowed.
        /// </summary>
        private async Task UpdateDeveloperSettingsValue(Action<DevSettings> updateSettingsAction)
        {
            //do nothing if there's nothing too do...
            if (updateSettingsAction == null)
            {
                return;
            }

            await Task.Run(async () =>
            {
                //if file exists
                if (File.Exists(SettingsFile))
                {
                    try
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(DevSettings));
                        DevSettings settings = null;
                        using (FileStream file = File.Open(SettingsFile, FileMode.Open, FileAccess.Read))
                        {
                            settings = xmlSerializer.Deserialize(file) as DevSettings;
                        }

                        if (settings != null)
                        {
                            //if we successfully loaded the settings; update the setting values
                            updateSettingsAction(settings);

                            //commit the changes to the file
                            using (FileStream file = File.Open(SettingsFile, FileMode.Create, FileAccess.ReadWrite))
                            {
                                xmlSerializer.Serialize(file, settings);
                            }
                        }

                        // Runs even when deserialization returned null, and re-reads whichever
                        // source Initialize finds first.
                        await Initialize(_appName, _context);
                    }
                    catch (Exception)
                    {                                
                    }
                }
            });
        }

        /// <summary>
        /// Writes a starter file only if none exists, so this never replaces an existing user file.
        /// </summary>
        public async Task CreateSettingsXml()
        {
            if (!File.Exists(SettingsFile))
            {
                var settings = new DevSettings
                {
                    DebugOutput = false,
                    Logging = new DevSettingsLogging { Enabled = false, MaxLogLevel = 10, OobeLogging = true },
                    Misc = new DevSettingsMisc { TestMode = false, PhoneMode = false, MnsTestServerMode = false, ArsTestServerMode = false },
                    Servers = new DevSettingsServers { OwsServer = owsServerTypes.mock }
                };
                await CreateSettingsXmlFromDevSettings(settings);
            }
        }

        public async Task CreateSettingsXmlFromDevSettings(DevSettings devSettings)
        {
            // Replaces the settings file with the given values. An existing file is deleted;
            // otherwise the folder is created so the write can succeed. A null argument becomes a
            // test-mode configuration.
            await Task.Run(async () =>
            {
                bool writeFileSuccessful = false;
                //We need to create the settings file. If one already exists, delete it
                try
                {
                    if (File.Exists(SettingsFile))
                    {
                        File.Delete(SettingsFile);
                    }
                    else
                    {
                        // Only runs when the file is missing; if the folder already exists, the
                        // call leaves it as it is.
                        Directory.CreateDirectory(GetDeveloperSettingsFolder());
                    }
                }
                catch (Exception)
                {
                    //can't create the new file - leave the defaults
                }

                //if the caller didn't supply settings, just use the test mode settings by default
                if (devSettings == null)
                {
                    devSettings = new DevSettings
                    {
                        Logging = { Enabled = false },
                        Misc = { TestMode = true }
                    };
                }

                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DevSettings));
                    // OpenOrCreate does not truncate, so this relies on the delete above having
                    // removed any earlier file.
                    using (FileStream file = File.Open(SettingsFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        try
                        {
                            xmlSerializer.Serialize(file, devSettings);
                            writeFileSuccessful = true;
                        }
                        catch (Exception)
                        {
                            //couldn't create the settings file; just use the defaults
                        }
                    }

                    // Properties are reloaded only after a complete write; a failed serialization
                    // leaves them untouched.
                    if (writeFileSuccessful)
                    {
                        await Initialize(_appName, _context).ConfigureAwait(false);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Returns true when the values were reset to constructor defaults, and false when a
        /// settings source could be loaded and applied instead. It first tries the same loading
        /// path as Initialize. Only if both the user file and the asset copy fail does it copy
        /// defaults from a fresh instance, field by field, leaving the app name, context and loaded
        /// feature list as they are.
        /// </summary>
        public async Task<bool> ResetDefaults()
        {
            var initializedFromExistingFile = await Initialize();

            if (initializedFromExistingFile)
            {
                return !initializedFromExistingFile;
            }
            
            if (!initializedFromExistingFile)
            {
                var context = _context;
                var appName = _appName;

                //Grab the defaults
                var _default = new DeveloperSettings();

                //Make sure we don't clober appName or context
                _appName = appName;
                _context = context;

                IsArsTestServerMode = _default.IsArsTestServerMode;
                IsAwcByBleOnlyMode = _default.IsAwcByBleOnlyMode;
                IsDebugOutputEnabled = _default.IsDebugOutputEnabled;
                IsLoggingEnabled = _default.IsLoggingEnabled;
                IsMnsTestServerMode = _default.IsMnsTestServerMode;
                IsOobeLoggingEnabled = _default.IsOobeLoggingEnabled;
                IsPhoneMode = _default.IsPhoneMode;
                IsPrototypeMode = _default.IsPrototypeMode;
                IsSkipOwsCompleted = _default.IsSkipOwsCompleted;
                IsTestMode = _default.IsTestMode;
                IsOfficeModeOn = _default.IsOfficeModeOn;
                MaxLogLevel = _default.MaxLogLevel;
                OwsServerSetting = _default.OwsServerSetting;
            }
            // initializedFromExistingFile is always false here, so this returns true.
            return !initializedFromExistingFile;
        }
    }
}
