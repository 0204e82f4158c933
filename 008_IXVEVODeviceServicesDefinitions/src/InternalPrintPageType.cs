/*
 * Internal report and utility pages the device can print, numbered 0 to 64 in declaration order.
 * Most names run roughly alphabetically through WirelessNetworkPage (48), and later additions such
 * as the quick forms come after that. Unknown is declared last (64), so an unset field selects
 * AutoCalibrationPage and not Unknown.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum InternalPrintPageType
    {
        /// <summary>
        /// AutoCalibrationPage is 0, which is the value of any field that has not been assigned.
        /// </summary>
        AutoCalibrationPage,
        CleaningFuser,
        CleaningPage,
        CleaningPageLevel2,
        CleaningPageLevel3,
        CleaningPageLevel4,
        CleaningVerificationPage,
        CallerIdReport,
        ClosedLoopCalibrationPage,
        ColorUsageData,
        ConfigurationPage,
        DemoPage,
        DiagnosticsPage,
        DigitalFaxSetupPage,
        DigitalFilingSetupPage,
        EPrintSetupPage,
        ExtendedConfigurationPage,
        ExtendedConfigurationPage2,
        EventLogReport,
        FaxActivityLog,
        FaxAllFaxReports,
        FaxBillingCodesReport,
        FaxConfigurationReport,
        FaxConfirmationReport,
        FaxErrorReport,
        FaxJunkFaxListReport,
        FaxLastCallReport,
        FaxLogTraceReport,
        FaxPhoneBookReport,
        GoogleCloudPrintPage,
        LineFeedCalibrationPage,
        NetworkSummary,
        NetworkDiagnosticPage,
        ManualCalibrationPage,
        SemiAutoCalibrationPage,
        PaperFeedCleaningPage,
        Pcl6FontList,
        PclFontList,
        PrintQualityDiagnosticReport,
        PostScriptFontList,
        PrinterInfoPage,
        RibSmearCleaningPage,
        ServiceNeatActivationCodePage,
        ServicePage,
        ServicePhotoHiveActivationCodePage,
        SuppliesStatusPage,
        UIMenuMap,
        UsagePage,
        WirelessNetworkPage,
        /// <summary>
        /// The quick form pages start at 49. ImagePlacementTestPage is 58 and Unknown is 64, so
        /// inserting a page here shifts every value after it.
        /// </summary>
        QuickFormNotebookNarrowRule,
        QuickFormNotebookWideRule,
        QuickFormNotebookChildRule,
        QuickFormGraphEighthInch,
        QuickFormGraph5mm,
        QuickFormChecklist1Column,
        QuickFormChecklist2Column,
        QuickFormMusicPortrait,
        QuickFormMusicLandscape,
        ImagePlacementTestPage,
        WebServicesInfoPage,
        WebAccessReport,
        WifiDirectGuide,
        WirelessSetupGuide,
        WifiDirectPinCodePage,
        Unknown
    }
}
