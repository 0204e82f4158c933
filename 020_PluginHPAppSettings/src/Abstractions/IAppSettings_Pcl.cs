/*
 * Declares the asynchronous settings contract: each setting operation names a settings file and an
 * AppStorageType, and returns a Task, so callers await every read, save and delete.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.HPAppSettings.Abstractions
{
    /// <summary>
    /// Interface for the internal asynchronous settings API exposed to the app layer.
    /// </summary>
    public interface IAppSettings_Pcl
    {

        Task<Setting> GetAppSetting(String settingsFilename, AppStorageType storageType, String settingName);

        Task<Boolean> SaveAppSetting(String settingsFilename, AppStorageType storageType, String versionString, String settingName, String settingValue);

        Task<Boolean> DeleteAppSetting(String settingsFilename, AppStorageType storageType, String settingName);

        Task<Boolean> DeleteSettingsFile(String settingsFilename, AppStorageType storageType);


        Task<List<Setting>> GetAppSettingsList(String settingsFilename, AppStorageType storageType);


        /// <summary>
        /// Takes one versionString for the whole list, even though each Setting has its own
        /// SettingVersion property.
        /// </summary>
        Task<Boolean> SaveAppSettingsList(String settingsFilename, AppStorageType storageType, String versionString, List<Setting> settingsList);

        
        /// <summary>
        /// When a call through this interface omits deviceName or serialNumber, the compiler puts
        /// these defaults into that call, so implementations receive these values rather than null.
        /// </summary>
        Task<Boolean> HasVisitedPage(String page, String deviceName = "AppLevel", String serialNumber = "Visit");

        Task<Boolean> SetPageVisited(String page, String deviceName = "AppLevel", String serialNumber = "Visit");

        Task<Boolean> ClearPageVisited(String page, String deviceName = "AppLevel", String serialNumber = "Visit");
 
    }


}
