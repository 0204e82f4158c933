/*
 * Setup phases, with Undefined (0) and NotSet (1) ahead of the rest. The remaining members are
 * alphabetical, so their numbers do not follow any sequence: SetupNotStarted (19) is above
 * SetupComplete (18), and comparing values cannot show progress.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum OobePhaseEnum
    {
        Undefined,
        NotSet,
        AcquiringEmailAddress,
        AlignmentFailed,
        AlignmentInProgress,
        AlignmentSucceeded,
        CloudRegistrationStarted,
        ConnectionSetupDone,
        CountrySelectionDone,
        EnableWebServices,
        FetchPrintInfo,
        InstallDuplexer,
        InstallSWMessage,
        LanguageSelectionDone,
        PrimingInProgress,
        PrintingInfoPage,
        SetCountryRegion,
        SetLanguage,
        SetupComplete,
        SetupNotStarted,
        SetupStarted,
        StartAlign,
        WirelessSetup,
        WirelessSetupSkipped,
        WirelessSetupSucceeded
    }
}
