/*
 * Declares plain enumerations for device settings and states. None of them sets explicit values,
 * so each member takes its position counted from zero. The first member, usually an Undefined or
 * Unknown entry, is what a new field or default(T) holds. Because the numbers are positional,
 * adding or reordering members renumbers every later member, which matters wherever these values
 * are stored, sent or compared as integers. The settings containers in this namespace use some of
 * these types as property types, such as AutoOffInterval and DevicePurposeEnum.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// ARD_Undefined is 0 and kept apart from ARD_Disabled (1), so an unset destination is not the
    /// same as one that is turned off.
    /// </summary>
    public enum ArchiveDesinationType
    {
        ARD_Undefined,
        ARD_Disabled,
        ARD_Email,
        ARD_Folder
    }

    /// <summary>
    /// Member values are positions, not durations: AutoOffIntervalNever is 0,
    /// AutoOffInterval_1_minute is 1 and AutoOffInterval_30_minutes is 6. Code that needs minutes
    /// must map each member rather than use its number.
    /// </summary>
    public enum AutoOffInterval
    {
        AutoOffIntervalNever,
        AutoOffInterval_1_minute,
        AutoOffInterval_5_minutes,
        AutoOffInterval_10_minutes,
        AutoOffInterval_15_minutes,
        AutoOffInterval_20_minutes,
        AutoOffInterval_30_minutes,
        /// <summary>
        /// Hourly steps start here at value 7 and rise by one per hour, so AutoOffInterval_24hours
        /// ends the list at 30.
        /// </summary>
        AutoOffInterval_1hour,
        AutoOffInterval_2hours,
        AutoOffInterval_3hours,
        AutoOffInterval_4hours,
        AutoOffInterval_5hours,
        AutoOffInterval_6hours,
        AutoOffInterval_7hours,
        AutoOffInterval_8hours,
        AutoOffInterval_9hours,
        AutoOffInterval_10hours,
        AutoOffInterval_11hours,
        AutoOffInterval_12hours,
        AutoOffInterval_13hours,
        AutoOffInterval_14hours,
        AutoOffInterval_15hours,
        AutoOffInterval_16hours,
        AutoOffInterval_17hours,
        AutoOffInterval_18hours,
        AutoOffInterval_19hours,
        AutoOffInterval_20hours,
        AutoOffInterval_21hours,
        AutoOffInterval_22hours,
        AutoOffInterval_23hours,
        AutoOffInterval_24hours
    }
    
    /// <summary>
    /// Awc_version_Unknown is 0, so an unset version reads as unknown. Awc_version_3_Secure is 4
    /// and is a separate member, not a flag added to Awc_version_3.
    /// </summary>
    public enum AwcVersion
    {
        Awc_version_Unknown, 
        Awc_version_1, 
        Awc_plus, 
        Awc_version_3,
        Awc_version_3_Secure
    }

    /// <summary>
    /// Idle, not Undefined, is the 0 default here, so a fresh field of this type reads as Idle.
    /// Undefined is the last member at 6.
    /// </summary>
    public enum ClaimStatusType
    {
        Idle,
        Check,
        CheckFailed,
        Checking,
        Claimed,
        Unclaimed,
        Undefined
    }

    /// <summary>
    /// CP_Undefined (0) is the unset value and differs from CP_AutoDetect (1).
    /// </summary>
    public enum ColorPreference
    {
        CP_Undefined,
        CP_AutoDetect,
        CP_Color,
        CP_BlackWhite,
        CP_Monochrome
    }

    /// <summary>
    /// ConfigMethod_Unknown (0) and ConfigMethod_notConfigured (1) are separate values, so an
    /// unread method is told apart from one reported as not configured.
    /// </summary>
    public enum ConfigMethodType
    {
        ConfigMethod_Unknown,
        ConfigMethod_notConfigured,
        ConfigMethod_default,
        ConfigMethod_bootP,
        ConfigMethod_DHCPv4,
        ConfigMethod_DHCPv6,
        ConfigMethod_manual,
        ConfigMethod_auto,
        ConfigMethod_autoIP
    }

    public enum ConnectivityPortType
    {
        ConnectivityPort_Unknown,
        ConnectivityPort_Bluetooth,
        ConnectivityPort_Ethernet,
        ConnectivityPort_GigaEthernet,
        ConnectivityPort_LocalTalk,
        ConnectivityPort_Tokenring,
        ConnectivityPort_WifiAccessory,
        ConnectivityPort_WifiEmbedded,
        ConnectivityPort_1284,
        ConnectivityPort_Firewire,
        ConnectivityPort_Parallel,
        ConnectivityPort_PTP,
        ConnectivityPort_Serial,
        ConnectivityPort_USB,
        ConnectivityPort_USBHost
    }

    /// <summary>
    /// Names are case-sensitive in C#, and Enum.Parse without ignoreCase or ToString uses them
    /// exactly as written. Undefined is 0 and Unknown is the last member at 31.
    /// </summary>
    public enum ConsumableLableCodesEnum
    {
        Undefined,
        B,
        B1,
        B2,
        BBBK,
        C,
        dg,
        E,
        G,
        GN,
        K,
        KY,
        lc,
        lg,
        lm,
        M,
        MC,
        mK,
        OPC,
        O,
        pK,
        R,
        V,
        Y,
        CMY,
        CMYK,
        CMYKk,
        CMYpKmKG,
        KCM,
        S,
        mKmKYCMpKG,
        Unknown
    }

    /// <summary>
    /// None (2) is a real choice and differs from Undefined (0).
    /// </summary>
    public enum ConsumableStateActionEnum
    {
        Undefined,
        Acknowledge,
        None,
        Stop,
        Continue,
        ContinueInBlack
    }

    /// <summary>
    /// Undefined is 0 and Other closes the list. The members sit in a mostly alphabetical order, so
    /// a new state inserted in that order would shift the value of every member after it.
    /// </summary>
    public enum ConsumableStateEnum
    {
        Undefined,
        AntiTheftEnabledSupply,
        ConsumableForAnotherPrinter,
        CounterfeitBlack,
        CounterfeitColor,
        DefectiveMemory,
        Degrading,
        Empty,
        Expired,
        Failed,
        Fair,
        Faulty,
        GenuineHP,
        GenuineHPUnsupported,
        ImproperOrientationInTray,
        IncompatibleConsumable,
        IncorrectConsumable,
        IncorrectFillLevel,
        IncorrectRegion,
        InkLowToStartUp,
        Inserted,
        InvalidStatus,
        InWrongSlot,
        Leaking,
        Low,
        MediaPrompt,
        MidJobReserveMode,
        Misinstalled,
        Missing,
        MissingMemory,
        NearAltered,
        NearExpired,
        NewGenuineHP,
        NonHP,
        OK,
        PendingRemove,
        PendingReplace,
        PendingReseat,
        Refilled,
        RefilledBlack,
        RefilledColor,
        ReserveMode,
        SafeMode,
        SafeStopMode,
        SehoAtInsertion,
        ShaidElectricalFailure,
        ShaidFailure,
        SharedAddressError,
        SubscriptionConsumableNeedsEnrollment,
        SubscriptionConsumableTemporaryUsageAllowed,
        SupplyUpgradeSuccess,
        SupplyUpgradeFailed,
        TrialConsumableRejected,
        Unauthorized,
        Unknown,
        Unsupported,
        UpgradableSupply,
        VeryLow,
        Used,
        WornOut,
        Other
    }

    /// <summary>
    /// Undefined (0) is the unset value and Unsubscribed (1) is a status of its own. Several
    /// conditions come as a Warning and an Error pair with separate values.
    /// </summary>
    public enum ConsumableSubscriptionStatusEnum
    {
        Undefined,
        Unsubscribed,
        Active,
        ConnectNowWarning,
        ConnectNowError,
        AccountProblemWarning,
        AccountProblemError,
        ConnectToOrderCartridge,
        ImportantMessageWarning,
        ImportantMessageError,
        SubscriptionConsumableEndOfLife
    }

    /// <summary>
    /// Undefined is 0. The other members are single access levels, not flags, so only one applies
    /// at a time.
    /// </summary>
    public enum ControlPanelAccessEnum
    {
        Undefined,
        MostlyOpen,
        MostlyRestricted,
        Open,
        Restricted,
        StoredJobsOnly
    }

    /// <summary>
    /// CT_Undefined (0) is the unset value. The members are single choices, not combinable flags.
    /// </summary>
    public enum CredentialTypeEnum
    {
        CT_Undefined,
        CT_Kerberos_v1,
        CT_Novell_v1,
        CT_Pin_v1,
        CT_Simple_v1,
        CT_Windows_v1
    }  
    
    /// <summary>
    /// Unknown, not Undefined, is the 0 default here, and UsageDataCollectionSettingsContainer also
    /// starts DevicePurpose at Unknown. Undefined sits last at 6.
    /// </summary>
    public enum DevicePurposeEnum
    {
        Unknown, 
        HomePersonal,
        HomeBusiness,
        HomeWorkUse,
        HomeTelecommuter,
        Business,
        Undefined  // Internal Represenation
    }
    
    /// <summary>
    /// DSC_Undefined is 0 and DSC_Success is 1. Every other member except DSC_NotApplicable is
    /// named as an error, so a success test should compare against DSC_Success rather than check
    /// for nonzero.
    /// </summary>
    public enum DigitalSendStatusCodesType
    {
        DSC_Undefined,
        DSC_Success,
        DSC_ErrorEmptyEntry,
        DSC_ErrorTestInProgress,
        DSC_ErrorDeviceBusy,
        DSC_ErrorSettingNotTested,
        DSC_ErrorSystemFailure,
        DSC_ErrorNoMoreSpace,
        DSC_ErrorNoWritePermission,
        DSC_ErrorConnectionFailed,
        DSC_ErrorConnectionRefused,
        DSC_ErrorServerNotFound,
        DSC_ErrorWrongCredentials,
        DSC_ErrorConnectionProblem,
        DSC_ErrorProtocolNotSupported,
        DSC_ErrorInvalidFileOrDirectory,
        DSC_ErrorInvalidShare,
        DSC_ErrorAuthenticationNeeded,
        DSC_ErrorSecureConnectionNotSupported,
        DSC_ErrorSenderInvalid,
        DSC_ErrorRecipientInvalid,
        DSC_ErrorServerError,
        DSC_NotApplicable,
        DSC_ErrorMaxString,
        DSC_ErrorAddShortcut,
        DSC_ErrorSpaceEmpty
    }
    
    public enum DisplayTypeEnum
    {
        Undefined,
        CGD,
        LED,
        LEDIcon,
        lined,
        MGD,
        monoLCD
    }

    /// <summary>
    /// DT_Undefined is 0. The OCR output formats form one run from DT_OCRCSV (9) to DT_OCRXPS (19),
    /// but nothing in the type marks them as a group.
    /// </summary>
    public enum DocumentType
    {
        DT_Undefined,
        DT_BMP,
        DT_GIF,
        DT_JPEG,
        DT_MTIFF,
        DT_PDF,
        DT_PNG,
        DT_SWF,
        DT_TIFF,
        DT_OCRCSV,
        DT_OCRHTML,
        DT_OCRPDFA,
        DT_OCRPDFText,
        DT_OCRPDFTextOverImage,
        DT_OCRPDFTextUnderImage,
        DT_OCRRTF,
        DT_OCRText,
        DT_OCRUnicode,
        DT_OCRXML,
        DT_OCRXPS,
        DT_PCL5,
        DT_PDF_Compressed,
        DT_PDFA,
        DT_FNA,
        DT_HPS,
        DT_OXPMETADATA,
        DT_OXPMETADATAV2,
        DT_XMLMETADATA,
        DT_XPS
    }

    /// <summary>
    /// ECP_Undefined (0) is the unset value, and ECP_NoCopy (1) is the explicit choice to send no
    /// copy.
    /// </summary>
    public enum EmailCopyType
    {
        ECP_Undefined,
        ECP_NoCopy,
        ECP_CcToSelf,
        ECP_BccToSelf,
        ECP_CopyToSelf
    }
}
