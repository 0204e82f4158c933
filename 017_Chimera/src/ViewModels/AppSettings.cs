/*
 * Keeps the app's user settings in one shared instance and saves it through app storage as a
 * single-item list. Property setters store the value and raise SettingsChanged only when it
 * differs, while the destination list setter raises both events every time. Setters do not save;
 * SetAppState, Reset and the first creation of Instance do. Saves run under an async lock and log
 * errors instead of throwing.
 */
using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations;
using IXVEVO.LogHelper;
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Chimera.ViewModels
{
    public class AppSettings
    {
        public delegate void SettingsChangedEvent(object sender, EventArgs args);
        /// <summary>
        /// Both events are static, so handlers stay attached across Reset and receive the current
        /// instance as sender.
        /// </summary>
        public static event SettingsChangedEvent TenzingDestinationsChanged;
        public static event SettingsChangedEvent SettingsChanged;

        protected static AppSettings _instance = null;
        private string _version;
        private bool _autoDeleteJobs;
        private List<TenzingDestinationInfo> _destInfo;
        private string _appVersion = "";
        private List<StatePair> _appStates = new List<StatePair>();
        private bool _uploadUsingCellData;
        private bool _termsAccepted;



        /// <summary>
        /// Shared by all saves so that two writes to storage never overlap.
        /// </summary>
        private static AsyncLock _appSettingsLock = new AsyncLock();

        /// <summary>
        /// Defaults: upload over cellular data on, everything else off or empty.
        /// </summary>
        private AppSettings()
        {
            _autoDeleteJobs = false;
            _destInfo = new List<TenzingDestinationInfo>();
            _version = "";
            _appVersion = "";
            _uploadUsingCellData = true;
            _termsAccepted = false;
        }

        /// <summary>
        /// Replaces the settings with defaults, notifies listeners, then waits for the save.
        /// </summary>
        public static async Task Reset()
        {
            _instance = new AppSettings();
            TenzingDestinationsChanged?.Invoke(_instance, EventArgs.Empty);
            SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            await SaveToStorage();
        }

        /// <summary>
        /// Created on first read with defaults, which raises both events and starts a save that is
        /// not awaited. The setter swaps the instance without raising events or saving.
        /// </summary>
        public static AppSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AppSettings();
                    TenzingDestinationsChanged?.Invoke(_instance, EventArgs.Empty);
                    SettingsChanged?.Invoke(_instance, EventArgs.Empty);
                    Chimera.Common.TaskExtensions.Forget(SaveToStorage());
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public static async Task SaveToStorage()
        {
            try
            {
                var storage = APIHelperInstance.Instance.CreateAppStorage();
                // Only one save at a time reaches storage; a waiting save then writes whatever
                // _instance holds once it gets the lock.
                using (await _appSettingsLock.LockAsync())
                {
                    Logging.Write("enter AppSettings.saveToStorage");
                    await storage.SaveList<AppSettings>(nameof(AppSettings), AppStorageType.InternalStorage, new List<AppSettings> { _instance }).ConfigureAwait(false);
                    Logging.Write("exit AppSettings.savetoStorage");
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                if (_version == value)
                    return;
                _version = value;
                SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            }
        }

        public string AppVersion
        {
            get { return _appVersion; }
            set
            {
                if (_appVersion == value)
                    return;
                _appVersion = value;
                SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            }
        }

        public bool AutoDeleteJobs
        {
            get { return _autoDeleteJobs; }
            set
            {
                if (_autoDeleteJobs == value)
                    return;
                _autoDeleteJobs = value;
                SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            }
        }

        public List<TenzingDestinationInfo> TenzingDestinationInfo
        {
            get { return _destInfo; }
            // There is no equality check here, so assigning even the same list raises both events.
            set
            {
                _destInfo = value;
                SettingsChanged?.Invoke(_instance, System.EventArgs.Empty);
                TenzingDestinationsChanged?.Invoke(_instance, System.EventArgs.Empty);
            }
        }

        public bool UploadUsingCellData
        {
            get { return _uploadUsingCellData; }
            set
            {
                if (_uploadUsingCellData == value)
                    return;
                _uploadUsingCellData = value;
                SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            }
        }

        public bool TermsAccepted
        {
            get { return _termsAccepted; }
            set
            {
                if (_termsAccepted == value)
                    return;
                _termsAccepted = value;
                SettingsChanged?.Invoke(_instance, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replacing this list neither raises events nor saves.
        /// </summary>
        public List<StatePair> AppStates
        {
            get { return _appStates; }
            set { _appStates = value; }
        }

        /// <summary>
        /// Returns the state of the first matching ID, or 0 when none matches, so a stored 0 and a
        /// missing ID look the same.
        /// </summary>
        public int AppState(string id)
        {
            foreach (StatePair state in _appStates)
            {
                if (state.ID == id)
                {
                    return state.State;
                }
            }
            return 0;
        }

        /// <summary>
        /// Updates the first match in place or appends a new pair, then starts a save without
        /// waiting for it.
        /// </summary>
        public void SetAppState(string id, int value)
        {
            bool found = false;
            for (int i = 0; i < _appStates.Count; i++)
            {
                if (_appStates[i].ID == id)
                {
                    _appStates[i].State = value;
                    found = true;
                    break;

                }
            }
            if (!found)
            {
                _appStates.Add(new StatePair(id, value));
            }
            Chimera.Common.TaskExtensions.Forget(SaveToStorage());
        }
    }
}
