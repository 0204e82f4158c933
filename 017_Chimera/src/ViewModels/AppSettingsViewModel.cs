/*
 * Loads, holds and saves the app's settings and the signed-in account state, and exposes them as
 * bindable properties for the settings screens. Construction goes through CreateAsync or
 * CreateInstanceAsync, which run InitAsync. InitAsync restores DeveloperSettings and AppSettings
 * from persisted storage, switches TenzingModel to the stored service, and hands any saved
 * credentials to both account models. The login, logout, reset and delete methods keep three
 * things in step: the account models, the stored credentials and the per-destination authorized
 * flags in AppSettings.Instance. Two static async locks keep each settings type from being
 * restored and saved at the same time.
 */
using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Chimera.APIHelper;
using Chimera.Common;
using Chimera.Destinations;

using IXVEVO.LogHelper;

using Newtonsoft.Json;
using Chimera.Destinations.DataModel;
using Chimera.Destinations.Tenzing;

namespace Chimera.ViewModels
{
    public class AppSettingsViewModel : BindableBase
    {
        /// <summary>
        /// Assigned in InitAsync, so every member that reads it needs one of the factory methods to
        /// have finished first.
        /// </summary>
        IStoredCredentials _storedCredentials;
        /// <summary>
        /// Email from the last successful CreateHillaryAccount, used by TenzingEmail when the model
        /// has no email yet; every login, logout, reset and delete path sets it back to empty.
        /// </summary>
        string _lastCreatedAccount = "";

        /// <summary>
        /// Filled by CreateTenzingServiceList with one pair per TenzingServices value, each holding
        /// the value and its name; TenzingServiceT searches it.
        /// </summary>
        readonly List<Tuple<TenzingServices, string>> _TenzingServicesList = new List<Tuple<TenzingServices, string>>();

        /// <summary>
        /// Private so that callers must use a factory method, which always runs InitAsync.
        /// </summary>
        private AppSettingsViewModel()
        {
        }

        /// <summary>
        /// The order matters: developer settings are restored before ChangeService reads
        /// DeveloperSettings.Instance.TenzingService, and the service is switched before
        /// credentials are set on the models.
        /// </summary>
        async Task InitAsync()
        {
            IAppStorage_Pcl storage = APIHelperInstance.Instance.CreateAppStorage();
            _storedCredentials = APIHelperInstance.Instance.CreateStoredCredentials();


            await LoadDeveloperSettings();
            try
            {
                // The lock is static, so InitAsync calls on different instances restore
                // AppSettings one after another.
                using (await _appSettingsLock.LockAsync())
                {
                    List<AppSettings> settings = await storage.Restore<AppSettings>(nameof(AppSettings), AppStorageType.Persisted);
                    // Only the first stored element is used; any others are ignored.
                    if (settings != null && settings.Count > 0)
                    {
                        Logging.Write("Restoring previous AppSettings.");
                        AppSettings.Instance = settings[0];
                    }
                    else
                    {
                        // An empty restore is read as cleared local storage, so the saved
                        // credentials are wiped as well and the user is not signed in against
                        // settings that are gone.
                        Logging.Write("no app settings found, app local storage has been cleared, so wipe persisted credentials");

                        _storedCredentials.DeleteCredentials();
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception AppSettings.Instance keeps whatever value it had and the
                // credentials are left in place; initialization carries on.
                Logging.WriteException(ex);
                Logging.Write("failed to restore app settings, create new");
            }

            // need to switch services based on settings

            await TenzingModel.Instance.ChangeService(DeveloperSettings.Instance.TenzingService);

            // Both values must be non-empty; with only one of them neither model receives
            // credentials.
            if (!string.IsNullOrEmpty(_storedCredentials.UserName) && !string.IsNullOrEmpty(_storedCredentials.Password))
            {
                TenzingModel.Instance.SetCredentials(_storedCredentials.UserName, _storedCredentials.Password);
                HillaryModel.Instance.SetCredentials(_storedCredentials.UserName, _storedCredentials.Password);
            }

            CreateTenzingServiceList();

            SetLogSettings();
        }

        /// <summary>
        /// Returns a fully initialized instance but does not assign the static instance, so
        /// Instance still throws unless CreateInstanceAsync has been called.
        /// </summary>
        public static async Task<AppSettingsViewModel> CreateAsync()
        {
            AppSettingsViewModel asvm = new AppSettingsViewModel();

            await asvm.InitAsync();

            return asvm;
        }

        
        static AppSettingsViewModel _instance = null;
        /// <summary>
        /// Each call replaces the shared instance. The field is assigned before InitAsync is
        /// awaited, so Instance returns this object while it is still initializing.
        /// </summary>
        public static async Task<AppSettingsViewModel> CreateInstanceAsync()
        {
            _instance = new AppSettingsViewModel();

            await _instance.InitAsync();

            return _instance;
        }

        /// <summary>
        /// Throws InvalidOperationException until CreateInstanceAsync has run at least once.
        /// </summary>
        public static AppSettingsViewModel Instance
        { 
            get
            {
                if (_instance == null)
                    throw new InvalidOperationException();
                return _instance;
            }
        }
        
        public bool LocalValue { get; set; }

        /// <summary>
        /// Both locks are static and shared by every instance; the developer lock is taken by both
        /// LoadDeveloperSettings and SaveDeveloperSettings, so a restore and a save never overlap.
        /// </summary>
        static AsyncLock _appSettingsLock = new AsyncLock();
        static AsyncLock _developerSettingsLock = new AsyncLock();

        /// <summary>
        /// When storage holds nothing, DeveloperSettings.Instance is left unchanged; exceptions are
        /// logged and swallowed, so callers always go on to the next step.
        /// </summary>
        public static async Task LoadDeveloperSettings()
        {
            IAppStorage_Pcl storage = APIHelperInstance.Instance.CreateAppStorage();

            try
            {
                using (await _developerSettingsLock.LockAsync())
                {
                    List<DeveloperSettings> ads = await storage.Restore<DeveloperSettings>(nameof(DeveloperSettings), AppStorageType.Persisted);

                    if (ads != null && ads.Count > 0)
                    {
                        Logging.Write("Restoring previous DeveloperSettings.");
                        DeveloperSettings.Instance = ads[0];
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                Logging.Write("failed to restore developer settings, create new");
            }
        }

        /// <summary>
        /// Writes nothing unless developer settings are enabled or force is true. The instance is
        /// stored as a one-element list, the form LoadDeveloperSettings reads back.
        /// ConfigureAwait(false) lets the code after the save run off the caller's context, and
        /// failures are only logged.
        /// </summary>
        async Task SaveDeveloperSettings(bool force = false)
        {
            if (!force && !DeveloperSettings.Instance.DeveloperSettingsEnabled)
                return;
            try
            {
                IAppStorage_Pcl storage = APIHelperInstance.Instance.CreateAppStorage();
                using (await _developerSettingsLock.LockAsync())
                {
                    Logging.Write("enter DeveloperSettings.saveToStorage");

                    await storage.SaveList(nameof(DeveloperSettings), AppStorageType.Persisted, new List<DeveloperSettings> { DeveloperSettings.Instance }).ConfigureAwait(false);

                    Logging.Write("exit DeveloperSettings.savetoStorage");
                }
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        /// <summary>
        /// Wipes the credentials and the Tenzing state before resetting AppSettings.
        /// </summary>
        public async Task Reset()
        {
            _storedCredentials.DeleteCredentials();

            TenzingModel.Instance.Reset();

            await AppSettings.Reset();
        }

        public async Task<HillaryResult> CreateHillaryAccount(string Email, string ConfirmEmail)
        {
            // Only spaces are trimmed, not tabs or newlines; a null email passes through as null.
            Email = Email?.Trim(' ');
            ConfirmEmail = ConfirmEmail?.Trim(' ');

            HillaryResult result = await HillaryModel.Instance.CreateAccount(Email, ConfirmEmail);

            // On success the new email is remembered for TenzingEmail, and the old credentials are
            // dropped so the next start does not sign in as the previous user.
            if (result == HillaryResult.Success)
            {
                _lastCreatedAccount = Email;
                _storedCredentials.DeleteCredentials();
            }

            return result;
        }

        public string TenzingEmail
        {
            get
            {
                // AccountEmail is read without a null check, so it must be non-null here. Example:
                // model email "" and last created "a@b" gives "a@b".
                string email = TenzingModel.Instance.AccountEmail;

                if (email.Length == 0)
                    if (_lastCreatedAccount.Length > 0)
                    {
                        email = _lastCreatedAccount;
                    }

                return email;
            }
        }

        public void ClearTenzingCache()
        {
            _lastCreatedAccount = "";
        }

        public async Task<HillaryResult> HillaryLogin(string Email, string Password)
        {
            // Cleared before the call, so a failed login also forgets the last created email.
            _lastCreatedAccount = "";

            Email = Email?.Trim(' ');

            HillaryResult result = await HillaryModel.Instance.Login(Email, Password);

            // The password is saved untrimmed, exactly as the model accepted it. The result of the
            // destination reload is not checked, so a login succeeds even when no destinations
            // come back.
            if (result == HillaryResult.Success)
            {
                _storedCredentials.SaveCredentials(Email, Password);

                await LoadHillaryDestinations();
            }

            return result;
        }

        public async Task<TenzingResult> TenzingLogin()
        {
            // The sender email and the stored user name both come from WELVAVELAuthUtility, not
            // from the models.
            DestinationEditViewModel.Instance.EmailFrom = WELVAVELAuthUtility.WELVAVELEmail;
            TenzingModel.Instance.Login();
            HillaryModel.Instance.Login();

            _lastCreatedAccount = ""; // if user has not had a Tenzing account before, don't remember email even when login fails

            // Credentials are saved only when an access token exists, with the refresh token
            // stored in the password slot. The method returns Success whether or not that branch
            // runs.
            if (!string.IsNullOrEmpty(WELVAVELAuthUtility.WELVAVELAccessToken))
            {
                {
                    _storedCredentials.SaveCredentials(WELVAVELAuthUtility.WELVAVELEmail, WELVAVELAuthUtility.SDMRefreshToken);

                    await LoadTenzingDestinations();
                }
            }

            return TenzingResult.Success;
        }

        public bool TenzingDestinationsLoaded
        {
            get
            {
                return AppSettings.Instance.TenzingDestinationInfo.Count > 0;
            }
        }

        /// <summary>
        /// Rebuilds the destination list from TenzingHelper. When the fetch is null or empty it
        /// returns NoInternet and leaves the saved list untouched and unsaved. Otherwise the list
        /// is replaced as a whole, so a destination that is no longer returned loses its saved
        /// flag.
        /// </summary>
        public async Task<TenzingResult> LoadTenzingDestinations()
        {
            var hillaryDestinations = TenzingHelper.LoadChimeraDestinations();

            if (hillaryDestinations == null || hillaryDestinations.Count == 0)
                return TenzingResult.NoInternet;

            List<TenzingDestinationInfo> newDestInfoList = new List<TenzingDestinationInfo>();

            if (hillaryDestinations != null && hillaryDestinations.Count > 0)
            {
                foreach (Destination hDest in hillaryDestinations)
                {
                    // may exist in previous settings, if so respect authorized flag
                    TenzingDestinationInfo di = AppSettings.Instance.TenzingDestinationInfo.FirstOrDefault(d => d.Destination.Name == hDest.Name);
                    bool authorized = (di != null) ? di.Authorized : false;

                    // email destination is treated as authorized by default
                    if (hDest.Type != "email")
                    {
                        // The flag starts from the saved value and changes only on a definite
                        // answer: Success makes it true, Unauthorized makes it false, and any
                        // other result keeps it. Example: saved true with a network failure stays
                        // true.
                        TenzingResult result = await TenzingModel.Instance.IsDestinationAuthorized(hDest.Type);

                        Logging.Write("Dest {0} saved {1}, from Tenzing {2}", hDest.Name, authorized, result);

                        if (result == TenzingResult.Success)
                            authorized = true;
                        else if (result == TenzingResult.Unauthorized)
                            authorized = false;
                    }
                    else
                        authorized = true;  // email doesn't care if it's authorized, so if old settings don't have email authorized flag, set it to true

                    newDestInfoList.Add(new TenzingDestinationInfo() { Authorized = authorized, Destination = hDest });

                    Logging.Write("Adding Tenzing destination {0}, authorized = {1}", hDest.Name, authorized);
                }

                AppSettings.Instance.TenzingDestinationInfo = newDestInfoList;
            }

            // Persists the new list; this runs only when the fetch returned destinations.
            await AppSettings.SaveToStorage();

            return TenzingResult.Success;
        }

        /// <summary>
        /// Same rebuild as LoadTenzingDestinations, with the same per-destination rules, but it
        /// reports a HillaryResult; HillaryLogin calls it.
        /// </summary>
        public async Task<HillaryResult> LoadHillaryDestinations()
        {
            var hillaryDestinations = TenzingHelper.LoadChimeraDestinations();

            if (hillaryDestinations == null || hillaryDestinations.Count == 0)
                return HillaryResult.NoInternet;

            List<TenzingDestinationInfo> newDestInfoList = new List<TenzingDestinationInfo>();

            if (hillaryDestinations != null && hillaryDestinations.Count > 0)
            {
                foreach (Destination hDest in hillaryDestinations)
                {
                    // may exist in previous settings, if so respect authorized flag

                    TenzingDestinationInfo di = AppSettings.Instance.TenzingDestinationInfo.FirstOrDefault(d => d.Destination.Name == hDest.Name);

                    bool authorized = (di != null) ? di.Authorized : false;

                    // email destination is treated as authorized by default

                    if (hDest.Type != "email")
                    {
                        TenzingResult result = await TenzingModel.Instance.IsDestinationAuthorized(hDest.Type);

                        Logging.Write("Dest {0} saved {1}, from Tenzing {2}", hDest.Name, authorized, result);

                        if (result == TenzingResult.Success)
                            authorized = true;
                        else if (result == TenzingResult.Unauthorized)
                            authorized = false;
                    }
                    else
                        authorized = true;  // email doesn't care if it's authorized, so if old settings don't have email authorized flag, set it to true

                    newDestInfoList.Add(new TenzingDestinationInfo() { Authorized = authorized, Destination = hDest });

                    Logging.Write("Adding Tenzing destination {0}, authorized = {1}", hDest.Name, authorized);
                }

                AppSettings.Instance.TenzingDestinationInfo = newDestInfoList;
            }

            await AppSettings.SaveToStorage();

            return HillaryResult.Success;
        }

        /// <summary>
        /// Signs out of both models. Authorized flags are cleared in memory only; nothing here
        /// saves AppSettings, so the stored flags stay until the next save.
        /// </summary>
        public void TenzingLogOut()
        {
            TenzingModel.Instance.Logout();
            HillaryModel.Instance.Logout();
            _lastCreatedAccount = "";

            foreach (TenzingDestinationInfo di in AppSettings.Instance.TenzingDestinationInfo)
            {
                di.Authorized = false;
            }

            _storedCredentials.DeleteCredentials();

            WELVAVELAuthUtility.WELVAVELEmail = string.Empty;
            WELVAVELAuthUtility.SDMRefreshToken = string.Empty;
            WELVAVELAuthUtility.ExpiryDate = string.Empty;
        }

        /// <summary>
        /// Unlike TenzingLogOut, it leaves TenzingModel signed in and does not clear ExpiryDate;
        /// the flags are likewise not saved here.
        /// </summary>
        public void HillaryLogOut()
        {
            HillaryModel.Instance.Logout();
            _lastCreatedAccount = "";

            foreach (TenzingDestinationInfo di in AppSettings.Instance.TenzingDestinationInfo)
            {
                di.Authorized = false;
            }
            _storedCredentials.DeleteCredentials();

            WELVAVELAuthUtility.WELVAVELEmail = string.Empty;
            WELVAVELAuthUtility.SDMRefreshToken = string.Empty;
        }

        public async Task<HillaryResult> ChangeHillaryPassword(string OldPassword, string Password)
        {
            HillaryResult result = await HillaryModel.Instance.ChangePassword(OldPassword, Password);

            if (result == HillaryResult.Success)
            {
                // The credentials are re-saved under the model's account email so that the next
                // start signs in with the new password.
                _storedCredentials.SaveCredentials(HillaryModel.Instance.AccountEmail, Password);
            }

            return result;
        }

        public async Task<HillaryResult> RecoverHillaryPassword(string Email)
        {
            Email = Email?.Trim(' ');

            var result = await HillaryModel.Instance.RecoverPassword(Email);

            return result;
        }

        /// <summary>
        /// Unlike the logouts, it removes the destination entries completely and saves the result.
        /// </summary>
        public async Task ResetTenzing()
        {
            TenzingModel.Instance.Reset();
            _lastCreatedAccount = "";

            _storedCredentials.DeleteCredentials();

            AppSettings.Instance.TenzingDestinationInfo.Clear();

            await AppSettings.SaveToStorage();
        }

        public async Task<HillaryResult> DeleteHillaryAccount()
        {
            HillaryResult result = await HillaryModel.Instance.DeleteAccount();

            // Local state is cleared only when the server reports success; on failure the
            // credentials and flags stay as they were.
            if (result == HillaryResult.Success)
            {
                _lastCreatedAccount = "";
                TenzingModel.Instance.Logout();

                _storedCredentials.DeleteCredentials();

                foreach (TenzingDestinationInfo di in AppSettings.Instance.TenzingDestinationInfo)
                {
                    di.Authorized = false;
                }

                await AppSettings.SaveToStorage();
            }

            return result;
        }

        public bool TenzingIsLoggedIn
        {
            get
            {
                return TenzingModel.Instance.LoggedIn;
            }
        }

        public List<Tuple<TenzingServices, string>> TenzingServiceList
        {
            get
            {
                return _TenzingServicesList;
            }
        }

        /// <summary>
        /// The getter searches the list linearly for the current developer service and returns null
        /// when none matches, for example when the list is empty. The setter ignores null and
        /// starts SetTenzingService without awaiting it.
        /// </summary>
        public Tuple<TenzingServices, string> TenzingServiceT
        {
            get
            {
                foreach (var t in _TenzingServicesList)
                {
                    if (object.Equals(t.Item1, GetTenzingService()))
                    {
                        return t;
                    }
                }

                return null;
            }

            set
            {
                if (value == null)
                    return;

                SetTenzingService(value.Item1).Forget();
            }
        }

        public TenzingServices GetTenzingService()
        {
            return DeveloperSettings.Instance.TenzingService;
        }
        /// <summary>
        /// Does nothing when the service is unchanged. The save is not forced, so the choice
        /// reaches storage only when developer settings are enabled, although the model has already
        /// switched.
        /// </summary>
        public async Task SetTenzingService(TenzingServices service)
        {
            if (DeveloperSettings.Instance.TenzingService == service)
            {
                return;
            }

            DeveloperSettings.Instance.TenzingService = service;

            await TenzingModel.Instance.ChangeService(service);

            await SaveDeveloperSettings(false);
        }

        private void CreateTenzingServiceList()
        {
            // Clearing first keeps repeated calls from duplicating entries.
            _TenzingServicesList.Clear();
            
            foreach (TenzingServices service in Enum.GetValues(typeof(TenzingServices)))
            {
                _TenzingServicesList.Add(Tuple.Create<TenzingServices, string>(service, service.ToString()));
            }
        }

        /// <summary>
        /// This setter and the other AppSettings setters save on every set, even when the value is
        /// the same, and do not await the save.
        /// </summary>
        public bool AutoDeleteJobs
        {
            get { return AppSettings.Instance.AutoDeleteJobs; }
            set
            {
                AppSettings.Instance.AutoDeleteJobs = value;
                AppSettings.SaveToStorage().Forget();
            }
        }

        public bool UploadUsingCellData
        {
            get { return AppSettings.Instance.UploadUsingCellData; }
            set
            {
                AppSettings.Instance.UploadUsingCellData = value;
                AppSettings.SaveToStorage().Forget();
            }
        }

        public bool TermsAccepted
        {
            get { return AppSettings.Instance.TermsAccepted; }
            set
            {
                AppSettings.Instance.TermsAccepted = value;
                AppSettings.SaveToStorage().Forget();
            }
        }

        public int AppState(string id)
        {
            return AppSettings.Instance.AppState(id);
        }

        /// <summary>
        /// Unlike the property setters, this does not save AppSettings.
        /// </summary>
        public void SetAppState(string id, int value)
        {
            AppSettings.Instance.SetAppState(id, value);
        }

        public string AppVersion
        {
            get { return AppSettings.Instance.AppVersion; }
            set
            {
                AppSettings.Instance.AppVersion = value;
                AppSettings.SaveToStorage().Forget();
            }
        }

        /// <summary>
        /// This setter and the other DeveloperSettings setters return early when the value is
        /// unchanged and save without forcing, so a change is stored only while developer settings
        /// are enabled.
        /// </summary>
        public bool ShowScanProtocols
        {
            get
            {
                return DeveloperSettings.Instance.ShowScanProtocols;
            }
            set
            {
                if (DeveloperSettings.Instance.ShowScanProtocols == value)
                    return;

                DeveloperSettings.Instance.ShowScanProtocols = value;

                SaveDeveloperSettings().Forget();
            }
        }

        /// <summary>
        /// Compares the input with a fixed string, case-sensitively; any other input leaves the
        /// flag alone. The change goes through the property setter and so follows its save rules.
        /// </summary>
        public void EnableAdvancedDeveloperSettings(string password)
        {
            if (password == "CRYMERA")
                AdvancedDeveloperSettingsEnabled = true;
        }

        /// <summary>
        /// The save here is forced because SaveDeveloperSettings would skip it once the flag is
        /// false. Without the force, disabling would never be stored.
        /// </summary>
        public bool DeveloperSettingsEnabled
        {
            get { return DeveloperSettings.Instance.DeveloperSettingsEnabled; }
            set
            {
                if (DeveloperSettings.Instance.DeveloperSettingsEnabled == value)
                    return;

                DeveloperSettings.Instance.DeveloperSettingsEnabled = value;
                if ( !value)
                {
                    // reset to persisted values when disabling dev settings
                    DeveloperSettings.Instance.Init();
                    DeveloperSettings.Instance.AdvancedDeveloperSettingsEnabled = false;
                    DeveloperSettings.Instance.DeveloperSettingsEnabled = false;

                    ClearLogFile().Forget();
                }

                SaveDeveloperSettings(true).Forget();
            }
        }

        public bool AdvancedDeveloperSettingsEnabled
        {
            get { return DeveloperSettings.Instance.AdvancedDeveloperSettingsEnabled; }
            set
            {
                if (DeveloperSettings.Instance.AdvancedDeveloperSettingsEnabled == value)
                    return;

                DeveloperSettings.Instance.AdvancedDeveloperSettingsEnabled = value;

                SaveDeveloperSettings().Forget();
            }
        }


        public bool LogHttpContent
        {
            get { return DeveloperSettings.Instance.LogHttpContent; }
            set
            {
                if (DeveloperSettings.Instance.LogHttpContent == value)
                    return;
                DeveloperSettings.Instance.LogHttpContent = value;

                // The Logging flags are updated before the save, so the change takes effect at
                // once even when the save is skipped or fails.
                SetLogSettings();

                SaveDeveloperSettings().Forget();
            }
        }

        public bool LogToFile
        {
            get { return DeveloperSettings.Instance.LogToFile; }
            set
            {
                if (DeveloperSettings.Instance.LogToFile == value)
                    return;
                DeveloperSettings.Instance.LogToFile = value;

                SetLogSettings();

                SaveDeveloperSettings().Forget();
            }
        }

        public string LogBasePath
        {
            get { return Logging.LogBasePath; }
        }

        public string LogFullPath
        {
            get { return Logging.LogFullPath; }
        }

        /// <summary>
        /// Flushing first writes out pending entries before the file is cleared, so they do not
        /// reappear afterwards.
        /// </summary>
        public async Task ClearLogFile()
        {
            await Logging.Flush();
            await Logging.ClearLogFile();
        }

        public bool LogToOutputWindow
        {
            get { return DeveloperSettings.Instance.LogToOutputWindow; }
            set
            {
                if (DeveloperSettings.Instance.LogToOutputWindow == value)
                    return;
                DeveloperSettings.Instance.LogToOutputWindow = value;

                SetLogSettings();

                SaveDeveloperSettings().Forget();
            }
        }

        public bool SampleScanners
        {
            get { return DeveloperSettings.Instance.SampleScanners; }
            set
            {
                if (DeveloperSettings.Instance.SampleScanners == value)
                    return;
                DeveloperSettings.Instance.SampleScanners = value;
                SaveDeveloperSettings().Forget();
            }
        }

        public bool SampleImages
        {
            get { return DeveloperSettings.Instance.SampleImages; }
            set
            {
                if (DeveloperSettings.Instance.SampleImages == value)
                    return;

                DeveloperSettings.Instance.SampleImages = value;
                SaveDeveloperSettings().Forget();
            }
        }

        public bool SecureScan
        {
            get { return DeveloperSettings.Instance.SecureScan; }
            set
            {
                if (DeveloperSettings.Instance.SecureScan == value)
                    return;
                DeveloperSettings.Instance.SecureScan = value;
                SaveDeveloperSettings().Forget();
            }
        }

        public bool ShowFeaturesUnderDevelopment
        {
            get { return DeveloperSettings.Instance.ShowFeaturesUnderDevelopment; }
            set
            {
                if (DeveloperSettings.Instance.ShowFeaturesUnderDevelopment == value)
                    return;
                DeveloperSettings.Instance.ShowFeaturesUnderDevelopment = value;
                SaveDeveloperSettings().Forget();
            }
        }

        /// <summary>
        /// Copies the three flags from DeveloperSettings into the static Logging state; InitAsync
        /// and every logging setter call it.
        /// </summary>
        void SetLogSettings()
        {
            Logging.LogToOutputWindow = DeveloperSettings.Instance.LogToOutputWindow;
            Logging.LogHttpContent = DeveloperSettings.Instance.LogHttpContent;
            Logging.LogToFile = DeveloperSettings.Instance.LogToFile;
        }
    }
}
