/*
 * Keeps named string settings and per-device page-visit records in XML files through an injected
 * IAppStorage_Pcl. Every settings change follows the same read-modify-write path.
 * GetAppSettingsList restores the whole List<Setting>, the method edits that list in memory, and
 * SaveAppSettingsList writes the whole list back, stamping one version string onto every entry.
 * Page visits use the same pattern with a List<VisitedPage> in the fixed Local file
 * "VisitedPages.xml", where each page holds the device keys that have seen it. A failed read comes
 * back as null, which callers turn into a null or false result instead of an exception.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.HPAppSettings.Abstractions;
using Plugin.QuaviRo.Abstractions;
using Plugin.QuaviRo;

namespace Plugin.HPAppSettings
{
    public class AppSettings_Pcl : IAppSettings_Pcl
    {
        /// <summary>
        /// Set once by the constructor, which rejects null, so it is never null afterwards and the
        /// _appStorage checks below always pass; all file access goes through it.
        /// </summary>
        private readonly IAppStorage_Pcl _appStorage;

        public AppSettings_Pcl(IAppStorage_Pcl appStorage)
        {
            if (appStorage == null)
            {
                throw new ArgumentException("AppSettings() - Null IAppStorage object.");
            }
            _appStorage = appStorage;
        }

        /// <summary>
        /// Returns the first entry whose SettingName equals settingName by an ordinal,
        /// case-sensitive match. It returns null when the name is absent, when the file is missing
        /// (Restore gives an empty list) or when the read fails.
        /// </summary>
        public async Task<Setting> GetAppSetting(string settingsFilename, AppStorageType storageType, string settingName)
        {
            Setting requestedSetting = null;

            try
            {
                var appSettings = await GetAppSettingsList(settingsFilename, storageType).ConfigureAwait(false);
                if ((_appStorage != null) && (appSettings != null) && (appSettings.Count > 0))
                {
                    foreach (var setting in appSettings)
                    {
                        if (setting.SettingName == settingName)
                        {
                            requestedSetting = setting;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "GetAppSetting() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }
            return requestedSetting;
        }

        /// <summary>
        /// Updates the value and version of the first setting named settingName, or appends a new
        /// one, then rewrites the whole file. Returns false when the read gave null or the save
        /// failed. SaveAppSettingsList stamps versionString onto every entry, so all settings in
        /// the file carry this version afterwards. A file that could not be parsed comes back as an
        /// empty list, so saving then leaves only this one setting.
        /// </summary>
        public async Task<bool> SaveAppSetting(string settingsFilename, AppStorageType storageType, string versionString, string settingName, string settingValue)
        {
            bool result = false;

            try
            {
                bool foundSetting = false;

                var settingsList = await GetAppSettingsList(settingsFilename, storageType).ConfigureAwait(false);

                if (_appStorage != null)
                {
                    if (settingsList == null)
                    {
                        // A null list means the read failed. Nothing is written, so the stored
                        // settings are kept.
                        return result;
                    }

                    // if not empty list, look for the setting, set new value if found.
                    if (settingsList.Count > 0)
                    {
                        foreach (var setting in settingsList)
                        {
                            if (setting.SettingName == settingName)
                            {
                                setting.SettingValue = settingValue;
                                setting.SettingVersion = versionString;
                                foundSetting = true;
                                break;
                            }
                        }
                    }

                    // Create a new setting with specific name, value and version.
                    if (!foundSetting)
                    {
                        var newSetting = new Setting
                        {
                            SettingName = settingName,
                            SettingValue = settingValue,
                            SettingVersion = versionString
                        };

                        // Add this new item to the list..
                        settingsList.Add(newSetting);
                    }

                    // Save the modified list to file. 
                    result = await SaveAppSettingsList(settingsFilename, storageType, versionString, settingsList).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                string msg = "SaveAppSetting() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return result;
        }

        /// <summary>
        /// Removes the first setting named settingName and rewrites the file, reusing the first
        /// entry's version so the remaining settings keep it when SaveAppSettingsList overwrites
        /// them all. For example, with [A v1, B v2], deleting B saves A with v1. Returns false when
        /// the name is absent, the list is empty or the read fails.
        /// </summary>
        public async Task<bool> DeleteAppSetting(string settingsFilename, AppStorageType storageType, string settingName)
        {
            bool result = false;

            try
            {
                var settingsList = await GetAppSettingsList(settingsFilename, storageType).ConfigureAwait(false);

                var versionString = "";
                if (settingsList.Count > 0)
                {
                    versionString = settingsList[0].SettingVersion;
                }

                if ((_appStorage != null) && (settingsList != null) && (settingsList.Count > 0))
                {
                    foreach (var setting in settingsList)
                    {
                        if (setting.SettingName == settingName)
                        {
                            // Removing while enumerating works here only because the break follows
                            // at once, so the enumerator is never advanced after the list changes.
                            settingsList.Remove(setting);
                            result = await SaveAppSettingsList(settingsFilename, storageType, versionString, settingsList).ConfigureAwait(false);
                            break;
                        }
                    }
                }
                // result holds what the save returned, and stays false when the name was absent.
            }
            catch (Exception ex)
            {
                string msg = "DeleteAppSetting() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return result;
        }

        /// <summary>
        /// Returns the stored list, or an empty list when the file does not exist. It returns null
        /// when the name is empty or the file could not be opened, and callers treat null as "could
        /// not read".
        /// </summary>
        public async Task<List<Setting>> GetAppSettingsList(string settingsFilename, AppStorageType storageType)
        {
            List<Setting> settingsList = null;

            try
            {
                settingsList = await _appStorage.Restore<Setting>(settingsFilename, storageType).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "GetAppSettingsList() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return settingsList;
        }

        /// <summary>
        /// Overwrites SettingVersion on every entry, changing the caller's Setting objects, then
        /// writes the whole list. An empty list is written as an empty list; a null list makes
        /// SaveList throw, which is caught here and gives false.
        /// </summary>
        public async Task<bool> SaveAppSettingsList(string settingsFilename, AppStorageType storageType, string versionString, List<Setting> settingsList)
        {
            bool result = false;

            // Append the versioning information onto each setting in the list before saving it.
            if ((settingsList != null) && (settingsList.Count > 0))
            {
                foreach (var setting in settingsList)
                {
                    setting.SettingVersion = versionString;
                }
            }

            try
            {
                result = await _appStorage.SaveList<Setting>(settingsFilename, storageType, settingsList).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "SaveAppSettingsList() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return result;
        }

        /// <summary>
        /// Delegates to IAppStorage_Pcl.Delete; with AppStorage_Pcl that also returns true when the
        /// file is already absent.
        /// </summary>
        public async Task<bool> DeleteSettingsFile(string settingsFilename, AppStorageType storageType)
        {
            bool result = false;

            try
            {
                result = await _appStorage.Delete(settingsFilename, storageType).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "DeleteAppSettingsFile() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return result;
        }

        public async Task<bool> HasVisitedPage(string page, string deviceName, string serialNumber)
        {
            bool visited = false;

            // The device key joins name and serial with an underscore and turns spaces into
            // underscores, e.g. "My Tab" and "A 12" give "My_Tab_A_12". All three visit methods
            // build it the same way so it matches stored entries.
            string fullDeviceString = deviceName + "_" + serialNumber;
            fullDeviceString = fullDeviceString.Replace(" ", "_");

            // GetVisitedPagesList returns null when the read fails, and that gives false here.
            var pagesList = await GetVisitedPagesList();
            if (pagesList == null)
            {
                return false;
            }
            // Page names match with string.Equals, ordinal and case-sensitive, and the first match
            // wins.
            var thePage = pagesList.Find(pg => pg.PageName.Equals(page));
            if (thePage != null)
            {
                var visitors = thePage.Visitors;
                visited = visitors.Contains(fullDeviceString);
            }
            return visited;
        }

        /// <summary>
        /// Records the device against the page, creating the page entry if needed, and writes the
        /// file only when something was added. Returns true without writing when the device was
        /// already recorded, and false when the read or the save failed.
        /// </summary>
        public async Task<bool> SetPageVisited(string page, string deviceName, string serialNumber)
        {
            bool result = true;
            bool pageOrVisitorAdded = false;

            string fullDeviceString = deviceName + "_" + serialNumber;
            fullDeviceString = fullDeviceString.Replace(" ", "_");

            var pagesList = await GetVisitedPagesList();
            if (pagesList == null)
            {
                return false;
            }

            var thePage = pagesList.Find(pg => pg.PageName.Equals(page));
            if (thePage == null)
            {
                // Page not found, create and add it.
                thePage = new VisitedPage { PageName = page, Visitors = new List<string>() };
                pagesList.Add(thePage);
                pageOrVisitorAdded = true;
            }

            // If this device is not already added as a user that has visited this page, add it now.
            var visitors = thePage.Visitors;
            if (!visitors.Contains(fullDeviceString))
            {
                visitors.Add(fullDeviceString);
                pageOrVisitorAdded = true;
            }

            if (pageOrVisitorAdded)
            {
                result = await SaveVisitedPagesList(pagesList);
            }

            return result;
        }

        /// <summary>
        /// Removes the device from the page's visitors and saves. Returns true with no write when
        /// the page or device is not recorded, and false when the read or save failed.
        /// </summary>
        public async Task<bool> ClearPageVisited(string page, string deviceName, string serialNumber)
        {
            bool result = true;

            string fullDeviceString = deviceName + "_" + serialNumber;
            fullDeviceString = fullDeviceString.Replace(" ", "_");

            var pagesList = await GetVisitedPagesList();
            if (pagesList == null)
            {
                return false;
            }

            var thePage = pagesList.Find(pg => pg.PageName.Equals(page));
            if (thePage != null)
            {
                var visitors = thePage.Visitors;
                if (visitors.Contains(fullDeviceString))
                {
                    visitors.Remove(fullDeviceString);
                    result = await SaveVisitedPagesList(pagesList);
                }
            }
            return result;
        }

        // Helper methods for managing the VisitedPage list
        private async Task<List<VisitedPage>> GetVisitedPagesList()
        {
            // Reads the visit records from the fixed Local file. A missing file gives an empty
            // list and a failure gives null, which each visit method checks before using the list.
            List<VisitedPage> visitedPageList = null;

            try
            {
                visitedPageList = await _appStorage.Restore<VisitedPage>("VisitedPages.xml", AppStorageType.Local).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "GetVisitedPageList() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return visitedPageList;
        }

        // Use this method to write a new VisitedPage list to replace the list in the app setttings.
        private async Task<bool> SaveVisitedPagesList(List<VisitedPage> VisitedPage)
        {
            bool result = false;
            try
            {
                // Replaces the whole visit file with the given list and returns false on any
                // failure.
                result = await _appStorage.SaveList<VisitedPage>("VisitedPages.xml", AppStorageType.Local, VisitedPage).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "SaveAppSettingsList() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            return result;
        }
    }
}
