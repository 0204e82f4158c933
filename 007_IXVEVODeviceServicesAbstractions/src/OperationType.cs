/*
 * Enumerates device operations across IPP and LEDM, with implicit values counted from zero.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    public enum OperationType
    {
        /// <summary>
        /// Values depend on position: DeviceImageUri is 0 and Initialize is 5, so inserting or
        /// reordering members shifts every later value wherever values are stored or compared as
        /// numbers.
        /// </summary>
        DeviceImageUri,
        DeviceId,
        MakeAndModel,
        Status,
        SuppliesLevels,
        Initialize,
        SendIppPrint,
        PrinterCapabilities,
        IppAcceptingJobsCheck,
        IsEPrintSupported,
        InitiateEPrintRegistration,
        CheckEPrintRegistrationState,
        GetFirmwareUpdateStatus,
        InitiateResetFWUpdateState, 
        InitiateCheckFWUpdateAvailibility,
        GetProductInfo,
        GetCountryAndRegionName,
        SetCountryAndRegionName,

        /// <summary>
        /// The blank line above leaves numbering unchanged, so this member is 18, directly after
        /// SetCountryAndRegionName at 17.
        /// </summary>
        GetProductConfigDynAsText,
        GetDeviceLanguage,
        SetDeviceLanguage,
        SetRegionSetup,
        GetProductSettingsSupportInfo,
        GetAutoOffSupportInfo,
        GetAutoOff,
        SetAutoOff,
        GetProductSettings,
        GetMacAddress,
        GetHostName,
        GetInternalPrintCapabilities,
        InitiateInternalPrintJob,
        CancelJob,
        GetJobState,
        AreAllJobsInJobCategoryIdle,
        GetLedmStatus,
        GetLedmAlerts,
        GetLedmStatusAndAlerts,
        GetPenAlignmentMode,
        GetConsumableConfigDynAsText,
        GetInkCartridgeInfo,
        GetProductUsageDynAsText,
        GetProductUsagePonyExpressIdCounter,
        GetProductLogsDynAsText,
        GetCalibrationState,
        SetCalibrationState, 
        GetSessionUri,
        /// <summary>
        /// CancelPrintJob (46) and CancelJob (31) are separate members with separate values.
        /// </summary>
        CancelPrintJob,
        GetJobAttributes,
        /// <summary>
        /// GetIppJobs is last at 48, giving 49 members.
        /// </summary>
        GetIppJobs
    }
}
