/*
 * LEDM contract for product settings and digital-send setup: language, country and region,
 * auto-off, fax setup and fax tests, scan-to-network-folder profiles, scan-to-email accounts, and
 * fax archiving. Reads return Task<bool> and deliver values through Action callbacks, while writes
 * take the values as arguments. Folder profiles and email accounts share the same set of members:
 * list them, set one, start a test by profile URI, read that test's status by the same URI, and
 * delete by resource URI.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmProductSettingsConfig : ILedmService
    {
        /// <summary>
        /// A single call fills five callbacks: supported languages, supported countries and
        /// regions, supported auto-off intervals, and whether language and country/region are
        /// writable.
        /// </summary>
        Task<bool> GetProductSettingsCapabilities(System.Action<List<string>> supportedLangs,
            System.Action<List<string>> supportedCountryAndRegions,
            System.Action<List<AutoOffInterval>> supportedAutoOffIntervals,
            System.Action<bool> setLangWriteAccess,
            System.Action<bool> setCountrryRegionWriteAccess);

        Task<bool> SetCountryAndRegionName(string countryAndRegionNameToSet);
        Task<bool> SetDeviceLanguage(string deviceLanguageToSet);
        Task<bool> SetRegionSetup(string regionSetup);
        Task<bool> SetAutoOff(AutoOffInterval autoOffIntervalToSet);
        Task<bool> GetProductSettings(System.Action<ProductSettingsContainer> setProductSettings);
        Task<bool> GetFolderServiceCapabilities(System.Action<FolderServiceCapabilities> setFolderServiceCapabilities);
        Task<bool> GetFaxSetupCapabilities(System.Action<FaxSetupCapabilities> setFaxSetupCapabilities);
        Task<bool> GetFaxSetupWizardInfoFromDevice(System.Action<FaxSetupWizardInfo> faxSetupWizardInfoSet);
        Task<bool> SetFaxSetupWizardInfoInDevice(FaxSetupWizardInfo faxSetupWizardInfo);
        Task<bool> GetFaxTestSupportInfo(System.Action<FaxTestSupportInfo> setFaxTestSupportInfo);
        Task<bool> InitiateFaxSetupTestInDevice(System.Action<string> setFaxTestJobUri);
        /// <summary>
        /// Unlike most members, this returns the job state as the Task value and sends the fax test
        /// results through the callback.
        /// </summary>
        Task<FWJobState> GetFaxJobStateAndFaxTestStatus(string printJobId, System.Action<FaxTestStatusResults> setFaxTestStatusResults);
        Task<bool> HasScanToFolderFeature(System.Action<bool> hasScanToFolder, System.Action<bool> hasFolderTest);
        Task<bool> GetScanToNetworkFolderProfilesFromDevice(System.Action<List<ScanToNetworkFolderProfile>> setScanToNetworFolderProfilesList);
        /// <summary>
        /// Setting a folder profile also takes the FolderServiceCapabilities type that
        /// GetFolderServiceCapabilities delivers.
        /// </summary>
        Task<bool> SetScanToNetworkFolderProfilesInDevice(FolderServiceCapabilities folderServiceCapabilities, ScanToNetworkFolderProfile scanToNetworFolderProfile);
        Task<bool> InitiateScanToNetworkFolderProfileTestInDevice(string profileUri);
        Task<bool> GetScanToNetworkFolderTestStatusFromDevice(string profileUri, System.Action<DigitalSendStatusCodesType> setTestStatus);
        Task<bool> DeleteFolderProfileFromDevice(string resourceUri);
        Task<bool> GetEmailAccountsCapabilitiesFromDevice(System.Action<EmailAccountsCapabilities> setEmailAccountsCapabilities);
        Task<bool> HasScanToEmailFeature(System.Action<bool> setScanToEmailFeature);
        Task<bool> GetSendEmailAccountsFromDevice(System.Action<List<SendEmailAccount>> setSendEmailAccountsList);
        Task<bool> SetSendEmailAccountInDevice(SendEmailAccount sendEmailAccountToSet);
        Task<bool> InitiateSendEmailAccountTestInDevice(string profileUri);
        Task<bool> GetSendEmailAccountTestStatusFromDevice(string profileUri, System.Action<DigitalSendStatusCodesType> testStatus);
        Task<bool> DeleteSendEmailAccountFromDevice(string resourceUri);
        Task<bool> IsDeviceFaxArchiveEnabled(System.Action<bool> setDeviceFaxArchiveEnabled);
        Task<bool> GetDigitalFaxSettingsFromDevice(System.Action<DigitalFaxSettings> setDigitalFaxSettings);
        /// <summary>
        /// The DigitalFaxSettings type read by GetDigitalFaxSettingsFromDevice is the same one
        /// passed to ConfigureFaxToEmail and ConfigureFaxToNetworkFolder.
        /// </summary>
        Task<bool> ChangeFaxArchiveDestinationToDevice(ArchiveDesinationType archiveDestinationType);
        Task<bool> ConfigureFaxToEmail(DigitalFaxSettings digitalFaxSettings);
        Task<bool> ConfigureFaxToNetworkFolder(DigitalFaxSettings digitalFaxSettings);
        /// <summary>
        /// The digital fax test takes no profile URI, unlike the folder and email tests.
        /// </summary>
        Task<bool> InitiateDigitalFaxTestInDevice();
        Task<bool> GetDigitalFaxTestStatusFromDevice(System.Action<DigitalSendStatusCodesType> setTestStatus);
        /// <summary>
        /// ILedmProductInfoConfig declares SetTimeStamp with this same signature.
        /// </summary>
        Task<bool> SetTimeStamp();
    }
}
