/*
 * Declares what a device back end must support to read and change printer state. It covers device
 * information, web services, firmware, proxy and Wi-Fi settings, printing, calibration, device
 * settings, fax and scan destinations, setup stages, CDM remote authentication and remote IPP
 * jobs. Most methods are asynchronous, take the DeviceDataContract that identifies the target
 * printer, and pass results back through Action callbacks rather than through the task's value.
 * This lets one call hand back several values, and each value has its own setter. Many methods
 * also take an isRemote flag that defaults to false, and the RemoteOperations group addresses a
 * printer by IPP resource path and authorization header instead of by contract.
 */
using IXVEVO.CdmProvider.Abstractions;
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.IppProvider.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Interface describes operations perform by a device. It includes access
    /// to internal operations.
    /// </summary>
    public interface IDeviceOperation
    {
        /// <summary>
        /// Returns object, so the caller must cast the result;
        /// IDeviceServiceProvider.GetHttpProvider takes the same argument type but returns a typed
        /// IHttpProvider.
        /// </summary>
        object GetHttpProvider(DeviceDataContract deviceData);

        void InitializeAuthenticationHandling(DeviceDataContract device);
        /// <summary>
        /// Unlike InitializeAuthenticationHandling, this takes a bEnable flag, so one method serves
        /// both switching on and switching off.
        /// </summary>
        void EnableAuthenticationHandling(DeviceDataContract device, bool bEnable);
        #region Device Information
        /// <summary>
        /// Writes its result into the container argument itself instead of through a callback. When
        /// omitted, extraLarge and onlySmall are false and bGetImageFromServer is true.
        /// </summary>
        Task<bool> GetProductCharacteristics(DeviceDataContract container, string deviceModel, bool extraLarge = false, bool onlySmall = false, bool bGetImageFromServer = true);
        /// <summary>
        /// Fills the list the caller passes in, so the caller creates and owns that list.
        /// </summary>
        Task<bool> GetSupportedModels(List<string> models);
        /// <summary>
        /// Takes only a model string and no device contract, so it can be asked without a
        /// discovered printer.
        /// </summary>
        Task<bool> IsModelSupported(string model);
        Task<bool> GetSquareImageUriString(DeviceDataContract deviceDataContract, Action<string> setImageUriString);
        /// <summary>
        /// The isRemote flag on this and the following getters defaults to false when the caller
        /// leaves it out.
        /// </summary>
        Task<bool> GetMakeAndModel(DeviceDataContract deviceDataContract, Action<string> setMakeAndModel, bool isRemote = false);
        Task<bool> GetPrinterCapabilities(DeviceDataContract device, Action<PrinterCapabilites> setCapabilities, bool isRemote = false);
        /// <summary>
        /// Delivers the ready media collections as a list of IMediaCollection through one setter.
        /// </summary>
        Task<bool> GetPrinterReadyCapabilities(DeviceDataContract device, Action<List<IMediaCollection>> setMediaColReadyAttributes, bool isRemote = false);
        Task<bool> GetSupplies(DeviceDataContract device, Action<List<SupplyData>> setSupplies, bool isRemote = false);
        Task<bool> GetProductInfo(DeviceDataContract device, Action<ProductInfoContainer> setProductInfo);
        Task<bool> GetHostName(DeviceDataContract device, Action<string> hostName);
        /// <summary>
        /// Has no callback and no other output parameter, so whatever it reads can only end up in
        /// the device contract or in the returned bool.
        /// </summary>
        Task<bool> GetMacAddress(DeviceDataContract device);
        /// <summary>
        /// Returns the named LEDM tree as raw text. The other AsText methods in this interface
        /// likewise return a string instead of using callbacks.
        /// </summary>
        Task<string> GetLedmTreeAsText(DeviceDataContract device, string ledmTreeName);
        /// <summary>
        /// Uses two setters, one for the configuration text and one for the parsed
        /// ProductInfoContainer, so a single call can supply both forms.
        /// </summary>
        Task<bool> GetProductInfoForUsageTracking(DeviceDataContract device, Action<string> setProductConfigTextString, Action<ProductInfoContainer> setProductInfo);
        Task<bool> GetProductInfoAnonymous(DeviceDataContract device, Action<ProductInfoContainer> setProductInfo);
        Task<string> GetConsumableConfigDynAsText(DeviceDataContract device);
        /// <summary>
        /// Delivers three separate strings: the usage text, the page count and the device type. The
        /// page count therefore arrives as text, not as a number.
        /// </summary>
        Task<bool> GetProductUsageDynAsText(DeviceDataContract device, Action<string> setProductUsageTextString, Action<string> setDevicePageCount, Action<string> setDeviceType);
        /// <summary>
        /// The peid argument selects which counter is read, and its value comes back as a string
        /// through setPeidCounter.
        /// </summary>
        Task<bool> GetProductUsagePonyExpressIdCounter(DeviceDataContract device, string peid, Action<string> setPeidCounter);
        Task<bool> GetProductUsageTrailUnenrolledImpressions(DeviceDataContract device, Action<string> setUnenrolledPages);
        Task<bool> GetProductUsagePrinterSubunitTotalImpressionsCounter(DeviceDataContract device, Action<string> setTotalImpressionsCounter);
        Task<bool> GetGen2CloudServiceClaimPostcard(DeviceDataContract device, Action<string> setPostcard);
        #endregion

        #region ePrint and Web Jet Admin
        /// <summary>
        /// Reports two independent support states, one for ePrint and one for ePrint
        /// administration, each through its own setter.
        /// </summary>
        Task<bool> IsEPrintSupported(DeviceDataContract device, Action<SupportState> setEPrintSupportState, Action<SupportState> setePrintAdminSupportState);
        Task<bool> InitiateEPrintRegistrationState(DeviceDataContract device);
        /// <summary>
        /// Delivers the registration state and a printer id string from the same call.
        /// </summary>
        Task<bool> CheckEPrintRegistrationState(DeviceDataContract device, Action<EPrintRegistrationState> setEPrintRegistrationState, Action<string> setPrinerId);
        Task<bool> InitiateClaimStatusCheck(DeviceDataContract device);
        /// <summary>
        /// Returns two enable/disable values, the opt-in and the consumable-subscription setting,
        /// from one read.
        /// </summary>
        Task<bool> GetAllowedServicesSettings(DeviceDataContract device, Action<EnableDisableEnum> setAllowedServicesOptIn, Action<EnableDisableEnum> setAllowedServicesConsumableSubscription);
        Task<bool> GetEprintSettings(DeviceDataContract device, Action<EprintSettingsContainer> setEprintSettings);
        Task<string> GetEPrintConfigDynAsText(DeviceDataContract deviceData);
        #endregion

        #region Usage Data Collection
        Task<bool> GetUsageDataCollectionSettings(DeviceDataContract device, Action<UsageDataCollectionSettingsContainer> setUsageDataCollectionSetting);
        Task<string> GetUsageDataCollectionSettingsAsText(DeviceDataContract device);
        /// <summary>
        /// Takes the same container type that GetUsageDataCollectionSettings delivers, so a caller
        /// can read the container, change it and write it back.
        /// </summary>
        Task<bool> SetUsageDataCollectionSettings(DeviceDataContract device, UsageDataCollectionSettingsContainer usageDataCollectionSetting);
        #endregion

        #region Firmware Updates
        /// <summary>
        /// Delivers the update status and the update type through separate setters.
        /// </summary>
        Task<bool> GetFirmwareUpdateStatus(DeviceDataContract device, Action<FWUpdateStatus> setFirmwareUpdateStatus, Action<FWUpdateType> setFirmwareUpdateType);
        Task<bool> InitiateResetFWUpdateState(DeviceDataContract device);
        Task<bool> InitiateCheckFWUpdateAvailibility(DeviceDataContract device);
        /// <summary>
        /// Reports the lock state as OnOffEnum and both automatic settings as EnableDisableEnum.
        /// </summary>
        Task<bool> GetFWUpdateInfo(DeviceDataContract device, Action<OnOffEnum> setFWUpdateLockState, Action<EnableDisableEnum> setAutomaticUpdate, Action<EnableDisableEnum> setAutomaticUpdateCheck);
        /// <summary>
        /// Writes both automatic settings in one call. These are the same two values that
        /// GetFWUpdateInfo reads back.
        /// </summary>
        Task<bool> SetFWUpdateAutoCheckAndAutoUpdate(DeviceDataContract device, EnableDisableEnum automaticUpdateCheck, EnableDisableEnum automaticUpdate);
        #endregion

        #region Proxy
        Task<bool> IsProxySupported(DeviceDataContract device);
        /// <summary>
        /// Returns five proxy values through five setters. The port is a ushort, so it covers 0 to
        /// 65535.
        /// </summary>
        Task<bool> GetProxyInfo(DeviceDataContract device, Action<bool> setProxySupportOn, Action<string> setProxyServer, Action<ushort> setPort, Action<string> setUserName, Action<string> setPassword);
        /// <summary>
        /// Mirrors GetProxyInfo argument for argument, including the password as a plain string.
        /// </summary>
        Task<bool> SetProxyInfo(DeviceDataContract device, bool proxySupportOn, string proxyServer, ushort port, string userName, string password);
       #endregion

        #region claim

        //
        // Summary:
        //     Get the claim status from the associated printer passing this information back
        //     to the claim provider
        Task<bool> GetClaimStatus(DeviceDataContract device, Action<ClaimStatusType> setClaimStatus);

        #endregion

        #region Instant Ink Supplies
        /// <summary>
        /// Returns the cartridge information as the task's value instead of through a callback.
        /// </summary>
        Task<SupportedInkCartridges> GetInkCartridgeInfo(DeviceDataContract device);
        #endregion

        #region SupplyLevelInfo
        /// <summary>
        /// protocolType defaults to ProtocolType.Undefined when the caller does not choose a
        /// protocol.
        /// </summary>
        Task<bool> GetSupplyLevelAndCartridgeInfo(DeviceDataContract device, Action<List<SupplyData>> setSupplies, ProtocolType protocolType = ProtocolType.Undefined);
        #endregion

        #region Instant Ink Subsriptions
        Task<bool> GetAdvertisementState(DeviceDataContract device, Action<InkSubscrAdvertisementState> setAdvertisementState);
        Task<bool> GetConsumerSubscriptionDeclaration(DeviceDataContract device, Action<InstantInkOfferStatusEnum> setInstantInkOfferStatus);
        /// <summary>
        /// Writes the same InstantInkOfferStatusEnum type that GetConsumerSubscriptionDeclaration
        /// delivers.
        /// </summary>
        Task<bool> SetConsumerSubscriptionDeclaration(DeviceDataContract device, InstantInkOfferStatusEnum instantInkOfferStatus);
        Task<bool> GetInkSubscriptionStatus(DeviceDataContract device, Action<ConsumableSubscriptionStatusEnum> setConsumableSubscriptionStatus);
        Task<string> GetConsumableSubscriptionInfoAsText(DeviceDataContract device);
        /// <summary>
        /// Has the same signature shape as GetInkSubscriptionStatus and delivers the same enum
        /// type.
        /// </summary>
        Task<bool> GetInkSubscriptionState(DeviceDataContract device, Action<ConsumableSubscriptionStatusEnum> setConsumableSubscriptionStatus);

        //
        // Summary:
        //     Send the ack pending action dynamic for consumables.
        Task<bool> SendConsumableConfigDynAck(DeviceDataContract device, PendingConsumableActionData actionData);

        //
        // Summary:
        //     Gets the consumable configuration for oobe.
        Task<bool> GetConsumableConfigInfoForOobe(DeviceDataContract device, Action<List<ConsumerConfigOobeInfoContainer>> setConsumerConfigOobeInfo);
        #endregion

        #region Alerts, Status and IPP
        /// <summary>
        /// Produces both the status list and the alert table from one request.
        /// </summary>
        Task<bool> GetLedmStatusAndAlerts(DeviceDataContract device, Action<List<ProductStatus>> productStatusList, Action<ProductAlertTable> productAlertTable);

        /// <summary>
        /// Produces the same two outputs as GetLedmStatusAndAlerts, but from an already fetched
        /// ledmPSDObj passed as object instead of from a new request.
        /// </summary>
        Task<bool> ConvertLEDMProductStatusDyn(DeviceDataContract device, object ledmPSDObj, Action<List<ProductStatus>> setProductStatusList, Action<ProductAlertTable> setProductAlertTable);

        Task<string> GetProductStatusDynAsText(DeviceDataContract device);

        //
        // Summary:
        //     Sends the alert action acknowledgment.
        Task<bool> SendAlertActionAcknowledgment(DeviceDataContract device, ProductAlert alert);

        /// <summary>
        /// Has no callback, so the returned bool is its only direct output.
        /// </summary>
        Task<bool> GetIppStatus(DeviceDataContract device, bool isRemote = false);
        #endregion

        #region Network Service Operations (Wi-Fi Devices only)
        /// <summary>
        /// The caller's connectivityPortTypesList chooses which ports to read, and the settings
        /// come back as one list through setIpSettingsList.
        /// </summary>
        Task<bool> GetIPSettings(DeviceDataContract device, List<ConnectivityPortType> connectivityPortTypesList, Action<List<IPSettings>> setIpSettingsList);
        Task<bool> GetActiveWifiProfile(DeviceDataContract device, Action<WifiProfileSettings> setActiveWifiProfile);
        /// <summary>
        /// Delivers the Wi-Fi power state and the admin-disabled flag from one call.
        /// </summary>
        Task<bool> GetWifiPowerStateAndWifiAdminDisabledState(DeviceDataContract device, Action<PowerState> setWifiPowerState, Action<bool> setWifiAdminDisabled);
        /// <summary>
        /// Takes the same WifiProfileSettings type that GetActiveWifiProfile delivers.
        /// </summary>
        Task<bool> SetActiveWifiProfile(DeviceDataContract device, WifiProfileSettings wifiProfileSettings);
        Task<bool> SetWifiPower(DeviceDataContract device, PowerState powerState);
        /// <summary>
        /// Delivers the visible networks as a list through one setter.
        /// </summary>
        Task<bool> GetWifiNetworks(DeviceDataContract device, Action<List<WifiNetworkInfo>> setWifiNetworks);
        #endregion

        #region VSA Licenses
        Task<bool> GetVsaCodes(DeviceDataContract device, Action<List<VsaCodeInfo>> setVsaCodes);
        #endregion

        #region WiFi Services
        Task<bool> GetPrinter5GhzSupport(DeviceDataContract device, Action<bool> setPrinter5GhzSupport);
        Task<bool> GetWifiSupportState(DeviceDataContract device, Action<SupportState> setWifiSupportState);
        /// <summary>
        /// Reports Wi-Fi Direct as EnableDisableEnum, the same type SetDirectPrintEnableDisable
        /// takes.
        /// </summary>
        Task<bool> IsWifiDirectEnabled(DeviceDataContract device, Action<EnableDisableEnum> setWifiDirectPrintEnabled);
        Task<bool> GetNetAppsInfo(DeviceDataContract device, Action<NetAppsInfoContainer> setNetAppsInfo);
        #endregion

        #region WiFi Direct(local only)

        Task<bool> SetDirectPrintEnableDisable(DeviceDataContract device, EnableDisableEnum wifiDirectPrintEnabled);
        Task<bool> GetWifiDirectName(DeviceDataContract device, Action<string> setWifiDirectName);
        Task<bool> GetWifiDirectSettings(DeviceDataContract device, Action<WifiDirectSettings> setWifiDirectSettings);

        #endregion

        #region Print Operations
        /// <summary>
        /// The job methods below all take an isRemote flag that defaults to false.
        /// </summary>
        Task<bool> IsPrinterAcceptingJobs(DeviceDataContract device, bool isRemote = false);
        /// <summary>
        /// Produces an IIppJobInfo that the following job methods take as their job argument.
        /// </summary>
        Task<IIppJobInfo> CreateJobInfo(DeviceDataContract device, bool isRemote = false);
        /// <summary>
        /// GetJobId and CreateJob return an IIppJobInfo, while the other job methods return only a
        /// bool.
        /// </summary>
        Task<IIppJobInfo> GetJobId(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> ValidateJob(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<IIppJobInfo> CreateJob(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> CloseJob(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        /// <summary>
        /// This overload works on an IIppJobInfo. The overload further down cancels by print job
        /// URI string instead.
        /// </summary>
        Task<bool> CancelPrintJob(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> SendJob(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> SendGetJobs(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> GetJobAttributes(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        Task<bool> GetPrintJobStatus(DeviceDataContract device, IIppJobInfo job, bool isRemote = false);
        /// <summary>
        /// Returns the internal page types that InitiateInternalPrintJob takes as its pageType.
        /// </summary>
        Task<List<InternalPrintPageType>> GetInternalPrintCapabilities(DeviceDataContract device);
        /// <summary>
        /// Delivers the started job's URI through setJobUri instead of returning it.
        /// </summary>
        Task<bool> InitiateInternalPrintJob(DeviceDataContract device, InternalPrintPageType pageType, Action<string> setJobUri);
        /// <summary>
        /// Returns the job state as FWJobState and delivers a session URI through setSessionUri.
        /// </summary>
        Task<FWJobState> GetJobState(DeviceDataContract device, string printJobId, Action<string> setSessionUri);
        /// <summary>
        /// Cancels by URI string and has no isRemote flag.
        /// </summary>
        Task<bool> CancelPrintJob(DeviceDataContract device, string printJobUri);
        /// <summary>
        /// Delivers the idle result through setIsIdle, separately from the returned bool.
        /// </summary>
        Task<bool> AreAllJobsInJobCategoryIdle(DeviceDataContract device, FWJobCategory jobCategory, Action<bool> setIsIdle);

        #endregion

        #region Print Head Cleaning And Calibration
        Task<PenAlignmentMode> GetPenAlignmentMode(DeviceDataContract device);
        Task<PenCalibrationState> GetCalibrationState(DeviceDataContract device);
        /// <summary>
        /// Takes an optional currentSessionUri that defaults to null and returns a string. The two
        /// pattern methods below also take a currentSessionUri.
        /// </summary>
        Task<string> SetCalibrationState(DeviceDataContract device, PenCalibrationState state, string currentSessionUri = null);
        Task<bool> GetManualSupportedPatterns(DeviceDataContract device, string currentSessionUri, Action<List<RowPatterns>> setSupportedManualPatterns);
        /// <summary>
        /// Writes a list of RowPatterns, the same type that GetManualSupportedPatterns delivers.
        /// </summary>
        Task<bool> SetManualSelectedPatterns(DeviceDataContract device, string currentSessionUri, List<RowPatterns> selectedManualPatterns);
        #endregion

        #region Device Settings
        /// <summary>
        /// Delivers three lists of supported values, for languages, country and region, and
        /// auto-off intervals. It also delivers two flags telling whether the language and the
        /// country or region may be written.
        /// </summary>
        Task<bool> GetProductSettingsCapabilities(DeviceDataContract device, Action<List<string>> supportedLangs, Action<List<string>> supportedCountryAndRegions, Action<List<AutoOffInterval>> supportedAutoOffIntervals, Action<bool> setLangWriteAccess, Action<bool> setCoutryRegionWriteAccess);
        Task<bool> GetProductSettings(DeviceDataContract device, Action<ProductSettingsContainer> setProductSettings);
        Task<bool> SetCountryAndRegionName(DeviceDataContract device, string countryAndRegionNameToSet);
        Task<bool> SetDeviceLanguage(DeviceDataContract device, string deviceLanguageToSet);
        Task<bool> SetRegionSetup(DeviceDataContract device, string regionSetup);
        /// <summary>
        /// Takes an AutoOffInterval, the same type listed by GetProductSettingsCapabilities.
        /// </summary>
        Task<bool> SetAutoOff(DeviceDataContract device, AutoOffInterval autoOffIntervalToSet);
        /// <summary>
        /// Takes only the device, so the value written is not chosen by the caller.
        /// </summary>
        Task<bool> SetTimeStamp(DeviceDataContract device);
        #endregion

        #region FolderServices
        Task<bool> GetFolderServiceCapabilities(DeviceDataContract device, Action<FolderServiceCapabilities> setFolderServiceCapabilities);
        #endregion

        #region Fax
        Task<bool> GetFaxSetupCapabilities(DeviceDataContract device, Action<FaxSetupCapabilities> setFaxSetupCapabilities);
        Task<bool> GetFaxSetupWizardInfoFromDevice(DeviceDataContract device, Action<FaxSetupWizardInfo> faxSetupWizardInfoSet);
        /// <summary>
        /// Writes the same FaxSetupWizardInfo type that GetFaxSetupWizardInfoFromDevice delivers.
        /// </summary>
        Task<bool> SetFaxSetupWizardInfoInDevice(DeviceDataContract device, FaxSetupWizardInfo faxSetupWizardInfo);
        Task<bool> GetFaxTestSupportInfo(DeviceDataContract device, Action<FaxTestSupportInfo> setFaxTestSupportInfo);
        /// <summary>
        /// Delivers the test job URI through setFaxTestJobUri.
        /// </summary>
        Task<bool> InitiateFaxSetupTestInDevice(DeviceDataContract device, Action<string> setFaxTestJobUri);
        /// <summary>
        /// Returns the job state as the task's value and the fax test results through a callback.
        /// </summary>
        Task<FWJobState> GetFaxJobStateAndFaxTestStatus(DeviceDataContract device, string printJobId, Action<FaxTestStatusResults> setFaxTestStatusResults);
        /// <summary>
        /// Delivers two flags: whether scan-to-folder exists and whether folder testing exists.
        /// </summary>
        Task<bool> HasScanToFolderFeature(DeviceDataContract device, Action<bool> hasScanToFolder, Action<bool> hasFolderTest);
        Task<bool> GetScanToNetworkFolderProfilesFromDevice(DeviceDataContract device, Action<List<ScanToNetworkFolderProfile>> setScanToNetworFolderProfilesList);
        /// <summary>
        /// Takes the folder service capabilities along with the profile to write.
        /// </summary>
        Task<bool> SetScanToNetworkFolderProfilesInDevice(DeviceDataContract device, FolderServiceCapabilities folderServiceCapabilities, ScanToNetworkFolderProfile scanToNetworFolderProfile);
        /// <summary>
        /// Takes a profile URI, and GetScanToNetworkFolderTestStatusFromDevice takes the same kind
        /// of URI to report that test's status.
        /// </summary>
        Task<bool> InitiateScanToNetworkFolderProfileTestInDevice(DeviceDataContract device, string profileUri);
        Task<bool> GetScanToNetworkFolderTestStatusFromDevice(DeviceDataContract device, string profileUri, Action<DigitalSendStatusCodesType> setTestStatus);
        /// <summary>
        /// Removes a profile identified by its resource URI.
        /// </summary>
        Task<bool> DeleteFolderProfileFromDevice(DeviceDataContract device, string resourceUri);
        Task<bool> GetEmailAccountsCapabilitiesFromDevice(DeviceDataContract device, Action<EmailAccountsCapabilities> setEmailAccountsCapabilities);
        Task<bool> HasScanToEmailFeature(DeviceDataContract device, Action<bool> setScanToEmailFeature);
        Task<bool> GetSendEmailAccountsFromDevice(DeviceDataContract device, Action<List<SendEmailAccount>> setSendEmailAccountsList);
        Task<bool> SetSendEmailAccountInDevice(DeviceDataContract device, SendEmailAccount sendEmailAccountToSet);
        /// <summary>
        /// Follows the same URI-based pattern as the folder profile test: start with a profile URI,
        /// then read the status with the same kind of URI.
        /// </summary>
        Task<bool> InitiateSendEmailAccountTestInDevice(DeviceDataContract device, string profileUri);
        Task<bool> GetSendEmailAccountTestStatusFromDevice(DeviceDataContract device, string profileUri, Action<DigitalSendStatusCodesType> testStatus);
        Task<bool> DeleteSendEmailAccountFromDevice(DeviceDataContract device, string resourceUri);
        Task<bool> IsDeviceFaxArchiveEnabled(DeviceDataContract device, Action<bool> setDeviceFaxArchiveEnabled);
        Task<bool> GetDigitalFaxSettingsFromDevice(DeviceDataContract device, Action<DigitalFaxSettings> setDigitalFaxSettings);
        /// <summary>
        /// Takes an ArchiveDesinationType that selects where fax archives go.
        /// </summary>
        Task<bool> ChangeFaxArchiveDestinationToDevice(DeviceDataContract device, ArchiveDesinationType archiveDestinationType);
        Task<bool> ConfigureFaxToEmail(DeviceDataContract device, DigitalFaxSettings digitalFaxSettings);
        Task<bool> ConfigureFaxToNetworkFolder(DeviceDataContract device, DigitalFaxSettings digitalFaxSettings);
        /// <summary>
        /// Takes only the device. GetDigitalFaxTestStatusFromDevice likewise takes no URI and
        /// reports a DigitalSendStatusCodesType.
        /// </summary>
        Task<bool> InitiateDigitalFaxTestInDevice(DeviceDataContract device);
        Task<bool> GetDiskDriveStateInfo(DeviceDataContract device, Action<DiskDriveStateInfoContainer> setDiskDriveStateInfo);
        Task<bool> GetDigitalFaxTestStatusFromDevice(DeviceDataContract device, Action<DigitalSendStatusCodesType> setTestStatus);
        #endregion

        #region OOBE
        Task<string> GetOobeStatusAsText(DeviceDataContract device);
        Task<bool> GetOobeLiveUIVersion(DeviceDataContract device, Action<string> setOobeLiveUIVersion);
        /// <summary>
        /// Takes an OobeNameEnum that names the stage to set.
        /// </summary>
        Task<bool> SetSetupOobeStage(DeviceDataContract device, OobeNameEnum oobeName);
        Task<string> GetProductLogsDynAsText(DeviceDataContract device);
        Task<bool> SetOobeConfigAppInfo(DeviceDataContract device);
        /// <summary>
        /// Writes the completion flag that GetOwsOobeCompleted reads back through a setter.
        /// </summary>
        Task<bool> SetOwsOobeCompleted(DeviceDataContract device, bool owsOobeCompleted);
        Task<bool> GetOwsOobeCompleted(DeviceDataContract device, Action<bool> setPwsOobeCompleted);
        Task<bool> GetInputTraysInfo(DeviceDataContract device, Action<List<InputTrayInfoContainer>> setInputTraysInfoList);
        /// <summary>
        /// Delivers a support state and a wake-up call URL from one call.
        /// </summary>
        Task<bool> GetWakeUpFeatureInfo(DeviceDataContract device, Action<SupportState> supportState, Action<string> setWakeUpCallUrl);
        /// <summary>
        /// inputBinName selects the tray, and its maximum capacity comes back as a string.
        /// </summary>
        Task<bool> GetInputTrayMaxCapacity(DeviceDataContract device, InputBinEnum inputBinName, Action<string> setInputBinMaxCapacity);
        #endregion

        #region CDM
        /// <summary>
        /// The generic type, constrained to ICdmHelper, is the only thing that selects which
        /// service is checked.
        /// </summary>
        Task<bool> IsCdmServiceSupported<T>(DeviceDataContract device) where T : ICdmHelper;
        Task<bool> GetCdmEvents(DeviceDataContract device, Action<string> setContent);
        Task<bool> GetCdmRemoteAuthCapabilities(DeviceDataContract device, Action<RemoteAuthCapabilitiesContainer> setData);
        Task<bool> GetCdmRemoteAuthConfig(DeviceDataContract device, Action<RemoteAuthConfigContainer> setData);
        Task<bool> SetCdmRemoteAuthConfig(DeviceDataContract device, string authToken, RemoteAuthConfigContainer config);
        /// <summary>
        /// Delivers two strings, the token data and a location. RevokeCdmRemoteAuthToken takes a
        /// location string.
        /// </summary>
        Task<bool> GetCdmRemoteAuthTokenUsingPin(DeviceDataContract device, string pin, Action<string> setData, Action<string> setLocation);
        Task<bool> GetCdmRemoteAuthTokenUsingPushButtonId(DeviceDataContract device, string id, Action<string> setData, Action<string> setLocation);
        /// <summary>
        /// Needs an auth token and an id. The timeout is given in seconds, and the new
        /// RemoteAuthSession comes back through setData.
        /// </summary>
        Task<bool> InitiateCdmRemoteAuthPushButtonSession(DeviceDataContract device, string authToken, string id, int timeoutInSecs, Action<RemoteAuthSession> setData);
        /// <summary>
        /// Takes a RemoteAuthSession, the type that InitiateCdmRemoteAuthPushButtonSession
        /// delivers.
        /// </summary>
        Task<bool> UpdateCdmRemoteAuthPushButtonSession(DeviceDataContract device, RemoteAuthSession session);
        Task<bool> RevokeCdmRemoteAuthToken(DeviceDataContract device, string location);
        /// <summary>
        /// Takes only the device, with no location.
        /// </summary>
        Task<bool> RevokeCdmRemoteAuthAllTokens(DeviceDataContract device);
        Task<bool> GetCdmAwcCapabilities(DeviceDataContract device, Action<AwcCapabilitiesContainer> setData);
        /// <summary>
        /// Delivers the configuration status as an int.
        /// </summary>
        Task<bool> GetCdmAwcConfigStatus(DeviceDataContract device, Action<int> setData);
        Task<bool> GetCdmAwcPublicKeyJwt(DeviceDataContract device, Action<string> setData);
        /// <summary>
        /// The SSID, passphrase and PIN are passed as byte arrays, and the session is identified by
        /// a Guid. The timeouts are ints with no unit given in the signature, and validateCert
        /// defaults to true.
        /// </summary>
        Task<bool> PerformCdmAwcConfig(DeviceDataContract device, string jwt, byte[] ssid, byte[] passphrase, byte[] pin, System.Guid sessionUuid, int pbTimeout, int configTimeout, bool validateCert = true);
        /// <summary>
        /// Delivers four discovery values through separate setters: the UUID, the IPv4 address, the
        /// IPv6 address and the mDNS name.
        /// </summary>
        Task<bool> GetCdmAwcPrinterDiscovery(DeviceDataContract device, Action<string> setUuid, Action<string> setIpv4Address, Action<string> setIpv6Address, Action<string> setMdnsName);
        #endregion

        #region RemoteOperations
        /// <summary>
        /// Takes no device contract; the printer is reached by IPP resource path, and the header is
        /// passed as a key/value pair.
        /// </summary>
        Task<bool> GetRemotePrintJobStatus(string remoteIppPrintResourcePath, KeyValuePair<string, string> remoteHttpAuthorizationHeader, IIppJobInfo job);
        Task<bool> CancelRemotePrintJob(string remoteIppPrintResourcePath, KeyValuePair<string, string> remoteHttpAuthorizationHeader, IIppJobInfo job);
        /// <summary>
        /// Produces an IIppJobInfo for a remote path, which GetRemotePrintJobStatus and
        /// CancelRemotePrintJob take as their job argument.
        /// </summary>
        Task<IIppJobInfo> CreateRemoteIppJobInfo(string remoteIppPrintResourcePath, KeyValuePair<string, string> remoteHttpAuthorizationHeader);
        #endregion
    }
}
