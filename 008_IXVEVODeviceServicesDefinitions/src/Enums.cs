/*
 * Defines the shared enumerations that device services use for message severity, device status
 * categories, supply codes, support and consent states, feature flags, TLS policy, user actions
 * and Wi-Fi settings. Almost every member takes its value from its position, starting at 0, so
 * inserting or reordering members changes the number behind every later member. The zero member is
 * also what an unset field of each type holds. Only SupportState carries data contract attributes,
 * and two enums declare an alias that shares another member's value.
 */
using System.Runtime.Serialization;

using System.Resources;


namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Values run from 0 to 6 by position, so SeverityType_Unknown (0) is the default. If
    /// severities are compared numerically, Fatal (1) ranks below Debug (6), and Unknown sorts
    /// below Fatal.
    /// </summary>
    public enum SeverityType
    {
        SeverityType_Unknown,
        SeverityType_Fatal,
        SeverityType_Error,
        SeverityType_StrictWarning,
        SeverityType_Warning,
        SeverityType_Info,
        SeverityType_Debug
    }

    /// <summary>
    /// Each member's value is its position counting from 0, so default(StatusType) is
    /// eStatusCategory_AdfKitLow rather than Unknown or Undefined. Adding a member anywhere but the
    /// end shifts the value of every member after it. That would change any status already stored
    /// or exchanged as a number.
    /// </summary>
    public enum StatusType
    {
        eStatusCategory_AdfKitLow,
        eStatusCategory_AdfKitVeryLowWarning,
        eStatusCategory_AdfKitVeryLowPrompt,
        eStatusCategory_AdfKitVeryLowHighStatus,
        eStatusCategory_AntiTheftEnabledSupplyDetected,
        eStatusCategory_AutoOffShutdown,
        eStatusCategory_BadDuplexerConnection,
        eStatusCategory_BadOptionalTrayConnection,
        eStatusCategory_BatteryFaulty,
        eStatusCategory_BatteryOutsideOptimalTempRange,
        eStatusCategory_BBCMediaDetected,
        eStatusCategory_BBCMediaDuplexNotSupported,
        eStatusCategory_CableConnectionFailure,
        eStatusCategory_Calibrating,
        eStatusCategory_CalibrationInterrupted,
        eStatusCategory_CalibrationRequired,
        eStatusCategory_CancelJob,
        eStatusCategory_CarriageJam,
        eStatusCategory_CarriageSubsystemNearEndOfLife,
        eStatusCategory_CartridgeAltered,
        eStatusCategory_CartridgeAlteredNotEnabled,
        eStatusCategory_CartridgeCounterfeit,
        eStatusCategory_CartridgeCounterfeitQuestion,
        eStatusCategory_CartridgeEmpty,
        eStatusCategory_CartridgeExpired,
        eStatusCategory_CartridgeFailure,
        eStatusCategory_CartridgeFailureAfterPriming,
        eStatusCategory_CartridgeInWrongOrder,
        eStatusCategory_CartridgeLow,
        eStatusCategory_CartridgeMissing,
        eStatusCategory_CartridgeMissingOrJam,
        eStatusCategory_CartridgeNearlyAltered,
        eStatusCategory_CartridgeNearlyExpired,
        eStatusCategory_CartridgeRefilled,
        eStatusCategory_CartridgeSubsystemMaintenanceNeeded,
        eStatusCategory_CartridgeVeryLow,
        eStatusCategory_CloseDoorOrCover,
        eStatusCategory_ClosePrintheadLatchDoor,
        eStatusCategory_ConnectingToWeb,
        eStatusCategory_ConsumableSubscriptionOptionNotSet,
        eStatusCategory_CoolDownMode,
        eStatusCategory_Copying,
        eStatusCategory_CopyJobError,
        eStatusCategory_CorruptFileInMemoryCard,
        eStatusCategory_CutterNearEndOfLife,
        eStatusCategory_DefectiveMemory,
        eStatusCategory_DiaperFull,
        eStatusCategory_DisplayMotorStalled,
        eStatusCategory_DeviceInteraction,
        eStatusCategory_DownloadingFromWeb,
        eStatusCategory_DustMaintenanceNeeded,
        eStatusCategory_FailedPrintHead,
        eStatusCategory_FaxBlocking,
        eStatusCategory_FaxBusy,
        eStatusCategory_FaxConnecting,
        eStatusCategory_FaxDialing,
        eStatusCategory_FaxErrorMemoryOut,
        eStatusCategory_FaxErrorStorageFull,
        eStatusCategory_FaxHWFailure,
        eStatusCategory_FaxNoAnswer,
        eStatusCategory_FaxNoDialTone,
        eStatusCategory_FaxProcessing,
        eStatusCategory_FaxReceiveError,
        eStatusCategory_FaxReceiving,
        eStatusCategory_FaxRedialError,
        eStatusCategory_FaxRedialPending,
        eStatusCategory_FaxSendError,
        eStatusCategory_FaxSending,
        eStatusCategory_FaxT30CommError,
        eStatusCategory_FirmwareUpdateAvailable,
        eStatusCategory_FuserMissing,
        eStatusCategory_GenericProductPrompt,
        eStatusCategory_GenuineHP,
        eStatusCategory_GenuineHPSuppliesForAnotherPrinter,
        eStatusCategory_HardError,
        eStatusCategory_ImageTransferBeltMissing,
        eStatusCategory_ImproperOrientationInTray,
        eStatusCategory_ImproperShutdown,
        eStatusCategory_IncompatibleConsumable,
        eStatusCategory_IncompatibleFuser,
        eStatusCategory_IncompatiblePrintHead,
        eStatusCategory_IncorrectCartridge,
        eStatusCategory_IncorrectPrintHead,
        eStatusCategory_Initializing,
        eStatusCategory_InkSystemFailed,
        eStatusCategory_InkSystemInitializing,
        eStatusCategory_InkTooLowToPrime,
        eStatusCategory_InLimpAlongMode,
        eStatusCategory_InPowerSave,
        eStatusCategory_InputTrayFailedToEngage,
        eStatusCategory_InputTrayFailedToDisengage,
        eStatusCategory_InputTrayFailedToOpen,
        eStatusCategory_InputTrayOverLoaded,
        eStatusCategory_InputTraySelectionRequired,
        eStatusCategory_InQuietMode,
        eStatusCategory_InReserveMode,
        eStatusCategory_InSafeMode,
        eStatusCategory_InSafeStopMode,
        eStatusCategory_InsertNonSETUPCartridge,
        eStatusCategory_InsertOrCloseTray,
        eStatusCategory_InsertOrCloseTray2,
        eStatusCategory_InsertSETUPCartridge,
        eStatusCategory_InstallFuser,
        eStatusCategory_InsufficientMemory,
        eStatusCategory_JamInPrinter,
        eStatusCategory_LightPipeBlocked,
        eStatusCategory_LOIDSensorBlocked,
        eStatusCategory_LOIDSensorFailure,
        eStatusCategory_MaintenanceInProgress,
        eStatusCategory_MaintenanceKitLow,
        eStatusCategory_MaintenanceKitVeryLowContinue,
        eStatusCategory_MaintenanceKitVeryLowPrompt,
        eStatusCategory_MaintenanceKitVeryLowStop,
        eStatusCategory_ManualDuplex,
        eStatusCategory_ManuallyFeed,
        eStatusCategory_MassStorageFilesFound,
        eStatusCategory_MaximumPrimesReached,
        eStatusCategory_MediaDryTimeWait,
        eStatusCategory_MediaPrompt,
        eStatusCategory_MediaSourceMismatch,
        eStatusCategory_MediaTooLongToAutoDuplex,
        eStatusCategory_MediaTooShortToAutoDuplex,
        eStatusCategory_MediaTooShortToPrint,
        eStatusCategory_MediaUpsideDown,
        eStatusCategory_MemoryCardError,
        eStatusCategory_MemoryCardInserted,
        eStatusCategory_MemoryCardMissing,
        eStatusCategory_MemoryCardPhotosFound,
        eStatusCategory_MemoryCardPhotosNotFound,
        eStatusCategory_MemoryCardReading,
        eStatusCategory_MemoryCardRemoved,
        eStatusCategory_MemoryCardWriteProtected,
        eStatusCategory_MissingDuplexer,
        eStatusCategory_MissingMemory,
        eStatusCategory_MissingPrintHead,
        eStatusCategory_Misprint,
        eStatusCategory_MpaccoActive,
        eStatusCategory_MultipleMemoryCard,
        eStatusCategory_NewPHADetected,
        eStatusCategory_NonHPSupplyDetected,
        eStatusCategory_OrderCartridge,
        eStatusCategory_OutputBinClosed,
        eStatusCategory_OutputBinFull,
        eStatusCategory_OutputBinFullError,
        eStatusCategory_OutputBinFullWarning,
        eStatusCategory_OutputBinOpened,
        eStatusCategory_OutputSensorTriggered,
        eStatusCategory_PackageObstructionDetected,
        eStatusCategory_PersonalityJobError,
        eStatusCategory_PHAStartupBlocked,
        eStatusCategory_PHAStartupFailed,
        eStatusCategory_PickMotorStalled,
        eStatusCategory_PictBridgeError,
        eStatusCategory_ProofSheetError,
        eStatusCategory_PrimeMotorFailure,
        eStatusCategory_PrimingWithUsedCartridge,
        eStatusCategory_PrintBarStall,
        eStatusCategory_PrinterError,
        eStatusCategory_PrinterMispick,
        eStatusCategory_PrintFailure,
        eStatusCategory_Processing,
        eStatusCategory_ProcessingInQuietMode,
        eStatusCategory_PumpMotorStalled,
        eStatusCategory_QuietModeIgnored,
        eStatusCategory_Ready,
        eStatusCategory_RealTimeClockFailure,
        eStatusCategory_RearShippingMaterialInPlace,
        eStatusCategory_RemoveMedia,
        eStatusCategory_ReplaceCartridgeOut,
        eStatusCategory_ReplacePickRoller,
        eStatusCategory_ReseatDuplexer,
        eStatusCategory_RotatePaperInTray,
        eStatusCategory_RotatingCarousel,
        eStatusCategory_ScannerAdfDoorOpen,
        eStatusCategory_ScannerAdfEmpty,
        eStatusCategory_ScannerAdfJam,
        eStatusCategory_ScannerAdfLoaded,
        eStatusCategory_ScannerAdfMispick,
        eStatusCategory_ScannerError,
        eStatusCategory_ScanProcessing,
        eStatusCategory_ScanToDestinationNotSet,
        eStatusCategory_ScanWaitingForPC,
        eStatusCategory_SehoAtInsertion,
        eStatusCategory_ServiceStationStall,
        eStatusCategory_SETUPsupplyUpgradeFailed,
        eStatusCategory_ShaidCalibrationCounterFailure,
        eStatusCategory_ShaidElectricalFailure,
        eStatusCategory_ShaidOOITooEarlyFailure,
        eStatusCategory_SharedAddressError,
        eStatusCategory_ShuttingDown,
        eStatusCategory_SingleCartridgeMode,
        eStatusCategory_SizeMismatchInTray,
        eStatusCategory_SizeMismatchLargeMediaInTray,
        eStatusCategory_SizeMismatchSmallMediaInTray,
        eStatusCategory_StaplerEmpty,
        eStatusCategory_StaplerVeryLowContinue,
        eStatusCategory_StaplerVeryLowPrompt,
        eStatusCategory_StaplerVeryLowStop,
        eStatusCategory_StartupRoutineFailed,
        eStatusCategory_StartupRoutineInProgress,
        eStatusCategory_StoredJobsMemoryFull,
        eStatusCategory_StoredJobsMemoryDeviceRemoved,
        eStatusCategory_SubscribedPagesLow,
        eStatusCategory_SubscribedPagesVeryLow,
        eStatusCategory_SubscribedPagesOut,
        eStatusCategory_SubscriptionConsumableNeedsEnrollment,
        eStatusCategory_SubscriptionConsumableTemporaryUsageAllowed,
        eStatusCategory_SubscriptionNearingEnd,
        eStatusCategory_SubscriptionNeedToConnect,
        eStatusCategory_SubscriptionImportantMessageAvailable,
        eStatusCategory_SubscriptionSuccessful,
        eStatusCategory_SubscriptionCancellationSuccessful,
        eStatusCategory_SupplyForwardIncompatible,
        eStatusCategory_SupplyUpgradeFailed,
        eStatusCategory_SupplyUpgradeSuccess,
        eStatusCategory_SupportMessageAlert,
        eStatusCategory_ThermalProtectionMode,
        eStatusCategory_TonerSealInPlace,
        eStatusCategory_Tray2OpenCannotPrintFromTray3,
        eStatusCategory_TrayClosed,
        eStatusCategory_TrayAlmostEmpty,
        eStatusCategory_TrayEmpty,
        eStatusCategory_TrayEmptyOrOpen,
        eStatusCategory_TrayLiftingFailure,
        eStatusCategory_TrayOpen,
        eStatusCategory_TrayRollerKitLow,
        eStatusCategory_TrayRollerKitVeryLowContinue,
        eStatusCategory_TrayRollerKitVeryLowPrompt,
        eStatusCategory_TrayRollerKitVeryLowStop,
        eStatusCategory_TrialConsumableCountExceeded,
        eStatusCategory_UnauthorizedSupply,
        eStatusCategory_UnexpectedSizeInTray,
        eStatusCategory_UnexpectedTypeInTray,
        /// <summary>
        /// eStatusCategory_Unknown is 233 by position, a separate value from
        /// eStatusCategory_Undefined and StatusNotFound, which are both 259.
        /// </summary>
        eStatusCategory_Unknown,
        eStatusCategory_UnsupportedCartridge,
        eStatusCategory_UpgradableSupply,
        eStatusCategory_UpgradeFailed,
        eStatusCategory_Upgrading,
        eStatusCategory_UsedConsumable,
        eStatusCategory_WasteMarkerCollectorAlmostFull,
        eStatusCategory_WasteMarkerCollectorFull,
        eStatusCategory_WasteMarkerCollectorFullPrompt,
        eStatusCategory_WasteMarkerCollectorFullStop,
        eStatusCategory_WasteMarkerCollectorPriorityAlmostFull,
        eStatusCategory_WasteMarkerCollectorReplaced,
        eStatusCategory_WasteMarkerCollectorTooFullToInitialize,
        eStatusCategory_WebWipeEmpty,
        /// <summary>
        /// The members from here to the end do not follow the alphabetical order above, but their
        /// values still come from position. For example, TonerReadyForRecharge is 247 and
        /// RemotePrinterOffline is 258.
        /// </summary>
        eStatusCategory_TonerReadyForRecharge,
        eStatusCategory_TonerUnexpectedRecharge,
        eStatusCategory_TonerInvalidRecharge,
        eStatusCategory_TonerPartialRechargeCanFinish,
        eStatusCategory_TonerPartialRechargeWaitOut,
        eStatusCategory_TonerLevelSensorError,
        eStatusCategory_TonerLevelError,
        eStatusCategory_TonerRechargeMotorError,
        eStatusCategory_PrinterOffline,
        eStatusCategory_Available,
        eStatusCategory_RemotePrinterReady,
        eStatusCategory_RemotePrinterOffline,
        eStatusCategory_Undefined,
        /// <summary>
        /// StatusNotFound is an alias with the same value, 259, as eStatusCategory_Undefined, so
        /// the two cannot be told apart at runtime. A switch cannot carry case labels for both,
        /// because they are the same constant. ToString on that value may return either name.
        /// </summary>
        StatusNotFound = eStatusCategory_Undefined
    };

    /// <summary>
    /// The codes take values 0 to 11 by position, with U as 0 and the default. Enum.Parse matches
    /// these exact member names and is case-sensitive unless told otherwise, so "pk" does not parse
    /// as pK.
    /// </summary>
    public enum SupplyCodes
    {
        U,
        C,
        M,
        Y,
        K,
        pK,
        CMY,
        MK,
        CR,
        CB,
        CG,
        G
    }

    /// <summary>
    /// Undefined is pinned to 0 so that an unset field reads as Undefined. The remaining members
    /// follow at 1 through 6, so ServiceMessageD is 6.
    /// </summary>
    public enum SupportMessageTypeEnum
    {
        Undefined = 0,
        LimitedInAvailability,
        SelectabilityNumberChange,
        ServiceMessageA,
        ServiceMessageB,
        ServiceMessageC,
        ServiceMessageD
    }

    /// <summary>
    /// Only the three members marked EnumMember belong to the data contract, under the contract
    /// name SupportState. Their values are 0, 1 and 2, and a value outside that range has no
    /// contract name.
    /// </summary>
    [DataContract(Name = "SupportState")]
    public enum SupportState
    {
        [EnumMember]
        Undefined,
        /// <summary>
        /// Unknown is an alias for Undefined and shares value 0, so code can use either name for
        /// the same state. It carries no EnumMember attribute of its own.
        /// </summary>
        Unknown = Undefined,

        [EnumMember]
        Supported,

        [EnumMember]
        Unsupported
    }

    /// <summary>
    /// CloudChatFeature is 0, so default(SupportedFeatureEnum) is CloudChatFeature rather than "no feature". A
    /// field left unset will look like CloudChatFeature.
    /// </summary>
    public enum SupportedFeatureEnum
    {
        CloudChatFeature,        // Support Cloud Chat that are used For ex: Diagnostics Chat and Unified AFE Cloud Chat.
        IppPrintFeature,         // Support IPP Print Feature.
        IppHexPrintFeature, // Support Hex Print Feature(for IPP print) that checks if an IPP print job contains HEX commands.
        SecurePrintAuthFeature,// Support for Secure Printer Authentication.
        /// <summary>
        /// The members from here on have no inline notes. Their values continue by position from 4,
        /// so UiConfigurationServiceFeature is 4.
        /// </summary>
        UiConfigurationServiceFeature,  
        AccessoriesServiceFeature,
        CertificateManagementServiceFeature,
        TestServiceFeature,
        AuthenticationServiceFeature,
        AuthorizationServiceFeature,
        DeviceInfoServiceFeature,
        StatisticsServiceFeature,
        QuotaServiceFeature,
        /// <summary>
        /// WakeUpFeature is 13. Adding members anywhere but after this one renumbers every member
        /// that follows.
        /// </summary>
        WakeUpFeature
    }

    /// <summary>
    /// Defines how a transport should use TLS with its connections.
    /// </summary>
    public enum TLSSettingType
    {
        /// <summary>
        /// TLS_Undefined is 0 and therefore the default, so a transport whose setting was never
        /// assigned gets the "use whatever makes sense" behaviour described below.
        /// </summary>
        TLS_Undefined,      // Use whatever makes sense for the specific transport
        TLS_NeverUseTLS,    // Never use TLS, only use unencrypted connections
        TLS_UseTLSIfAvailable,  // Try for a TLS connection first, and if the connection
                            //   can not be made, use unencrypted
        TLS_AlwaysUseTLS    // Try for a TLS connection, and generate an error if a TLS
                            //   connection can not be made   
    }

    /// <summary>
    /// Undefined is 0 and the default, so an unset collector reads as neither Cloud (1) nor
    /// Software (2).
    /// </summary>
    public enum UsageDataCollectedByEnum
    {
        Undefined,
        Cloud,
        Software
    }

    /// <summary>
    /// Unknown is 0 and the default, so an unset action never reads as a button press. PowerCycle
    /// is 6.
    /// </summary>
    public enum UserAction
    {
        Unknown,
        AcknowledgeConsumableState,
        PressCancel,
        PressNo,
        PressOK,
        PressYes,
        PowerCycle
    };

    /// <summary>
    /// Undefined (0) is the default and differs from NeverOffered (1). An unset consent field is
    /// therefore distinct from a recorded "never offered" state, and OptedIn and OptedOut are 2 and
    /// 3.
    /// </summary>
    public enum UserConsentEnum
    {
        Undefined,
        NeverOffered,
        OptedIn,
        OptedOut
    }

    /// <summary>
    /// Values run from 0 to 7 by position, with WifiAuthentication_Unknown as 0 and the default,
    /// and WPA2_Enterprise as 7.
    /// </summary>
    public enum WifiAuthenticationMode
    {
        WifiAuthentication_Unknown,
        WifiAuthentication_Open,
        WifiAuthentication_OpenThenShared,
        WifiAuthentication_Shared,
        WifiAuthentication_WPA_Enterprise,
        WifiAuthentication_WPA_PSK,
        WifiAuthentication_WPA2,
        WifiAuthentication_WPA2_Enterprise
    };

    /// <summary>
    /// Unknown is 0 and the default, Adhoc is 1 and Infrastructure is 2.
    /// </summary>
    public enum WifiCommunicationMode
    {
        WifiCommunication_Unknown,
        WifiCommunication_Adhoc,
        WifiCommunication_Infrastructure
    };

    /// <summary>
    /// Unknown is 0 and the default, so an unset compatibility field reads as neither Supported (1)
    /// nor Unsupported (2).
    /// </summary>
    public enum WifiCompatibility
    {
        WifiCompatibility_Unknown,        
        WifiCompatibility_Supported,
        WifiCompatibility_Unsupported
    };

    /// <summary>
    /// Success is 0, so default(WifiConnectResult) and any zero-initialized field read as Success,
    /// while None is the last member at 20. WifiConfigUserCancelled (17) and UserCancelled (19) are
    /// separate values, and UnknownError is 18.
    /// </summary>
    public enum WifiConnectResult
    {
        Success,
        WifiAdapterNotFound,
        WifiSsidError,
        WifiInvalidCredential,
        WifiReconnectError,
        TimeoutError,
        WifiConfigError,
        WifiConfigGeneralError,
        WifiConfigIncorrectPinError,
        WifiConfigNetworkConfigDecryptError,
        WifiConfigNetworkConfigParseError,
        WifiConfigNetworkNotFoundError,
        WifiConfigServiceDisabledError,
        WifiConfigUnsupportedNetworkTypeError,
        WifiConfigSessionBlockedError,
        WifiConfigUserTimeoutError,
        WifiConfigTimeoutError,
        WifiConfigUserCancelled,
        UnknownError,
        UserCancelled,
        None
    };

    /// <summary>
    /// The member order differs from WifiAuthenticationMode, so casting a value between the two
    /// enums by number mismatches. For example, 3 is WifiEncryption_WPA2 here but
    /// WifiAuthentication_Shared there, and WPA_PSK is 6 here but 5 there.
    /// </summary>
    public enum WifiEncryptionType
    {
        WifiEncryption_Unknown,
        WifiEncryption_None,
        WifiEncryption_WEP,
        WifiEncryption_WPA2,
        WifiEncryption_WPA_Enterprise,
        WifiEncryption_WPA2_Enterprise,
        WifiEncryption_WPA_PSK
    };

    /// <summary>
    /// Values rise with signal quality, from WifiSignal_OutOfRange at 0 to WifiSignal_Excellent at
    /// 5, so numeric comparison ranks strengths. The default is OutOfRange.
    /// </summary>
    public enum WifiSignalStrength
    {
        WifiSignal_OutOfRange,
        WifiSignal_VeryPoor,
        WifiSignal_Poor,
        WifiSignal_Good,
        WifiSignal_VeryGood,
        WifiSignal_Excellent
    };

    /// <summary>
    /// WifiWEPKeyIndex_Unknown is 0, so each Index member's value equals its key number, as in
    /// Index1 = 1 through Index4 = 4. An unset field reads as Unknown rather than as the first key.
    /// </summary>
    public enum WifiWEPKeyIndex
    {
        WifiWEPKeyIndex_Unknown,
        WifiWEPKeyIndex_Index1,
        WifiWEPKeyIndex_Index2,
        WifiWEPKeyIndex_Index3,
        WifiWEPKeyIndex_Index4
    };

}
