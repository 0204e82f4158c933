using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This class holds all of the values editable (editable: relatable to property editor lock)
    /// from the FaxSetup UI
    /// </summary>
    public sealed class FaxSetupWizardInfo
    {
        // Region 1
        public string CountryAndRegion { get; set; }
        /// <summary>
        /// Must index into CountryAndRegionsSource; keep it consistent with CountryAndRegion.
        /// </summary>
        public int CountryAndRegionSelectedIndex { get; set; }
        public string DefaultCountryAndRegion {get; set; }
        /// <summary>
        /// This is an ObservableCollection so that a bound UI list updates when regions are added
        /// or removed.
        /// </summary>
        public ObservableCollection<string> CountryAndRegionsSource { get; set; }
        public List<string> SupportedCountryAndRegions { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Stored as text. It should fall within
        /// FaxSetupCapabilities.MinPickupRings..MaxPickupRings.
        /// </summary>
        public string FaxRingsToAnswer { get; set; }
        public FaxReceiveAnswerMode ReceiveAnswerMode { get; set; }
        public FaxReceiveDistinctiveRing ReceiveDistinctiveRing { get; set; }
        public FaxSystemAutoPrintConfirmation SystemAutoPrintConfirmation { get; set; }
        public bool DetectDialToneEnabled { get; set; }
        public EnableDisableEnum SendNumberPrefixUsedEnabled { get; set; }
        /// <summary>
        /// Length is limited by FaxSetupCapabilities.MaxFaxNumberPrefixLength.
        /// </summary>
        public string FaxNumberPrefix { get; set; }

        // Region 3
        /// <summary>
        /// Determines if selection of the radio button is enabled/allowed
        /// </summary>
        public bool AdditionalPhoneLineSupported { get; set; }
        /// <summary>
        /// Regions 3 and 4 hold the phone-line questions of the wizard; DistinctiveRing is only
        /// meaningful when HasDistinctiveRingFeature is set.
        /// </summary>
        public bool DistinctiveRing { get; set; }
        public bool SetupCompleteSupport { get; set; }
        public bool VoiceCallsReceived { get; set; }
        public AnsMachineVoiceMail AnsweringMachineOrVoiceMailConnection { get; set; }
        public bool Dsl_Adsl_InternetService { get; set; }
        public Modem ModemConnection { get; set; }

        // Region 4
        public bool UsingParallelTypePhoneSystem { get; set; }
    }

    /// <summary>
    /// This class provides the capabilities of this device from a
    /// fax setup perspective
    /// </summary>
    public sealed class FaxSetupCapabilities
    {
        /// <summary>
        /// Each Has...Feature flag decides whether the matching FaxSetupWizardInfo field is shown
        /// or sent.
        /// </summary>
        public bool HasAdditionalPhoneLineFeature { get; set; }
        public bool HasDefaultTraySupportFeature { get; set; }
        public bool HasDetectDialToneFeature { get; set; }
        public bool HasDistinctiveRingFeature { get; set; }
        public bool HasFaxNumberPrefixFeature { get; set; }
        public bool HasJunkFaxBlockerFeature { get; set; }
        public bool HasSetupCompleteFeature { get; set; }
        public int MaxCompanyNameLength { get; set; }
        public int MaxFaxNumberLength { get; set; }
        public int MaxFaxNumberPrefixLength { get; set; }
        public int MaxPickupRings { get; set; }
        public int MinPickupRings { get; set; }
    }

    /// <summary>
    /// This class supports the data used to see the supported fax test 
    /// parameters on this product
    /// </summary>
    public sealed class FaxTestSupportInfo
    {
        /// <summary>
        /// Each flag marks one test as supported; the matching result in FaxTestStatusResults has
        /// meaning only when its flag is true.
        /// </summary>
        public bool FaxSelfTestStatusSupport { get; set; }
        public bool FaxPortTestStatusSupport { get; set; }
        public bool FaxJackTestStatusSupport { get; set; }
        public bool FaxWireTestStatusSupport { get; set; }
        public bool FaxLineTestStatusSupport { get; set; }
        public bool FaxDialToneTestStatusSupport { get; set; }
        public bool FaxLineNoiseTestStatusSupport { get; set; }
    }

    /// <summary>
    /// This class supports the data used to record the resulting status of
    /// or after running a selected fax test
    /// </summary>
    public sealed class FaxTestStatusResults
    {
        /// <summary>
        /// Overall result is stored next to the per-test results, not computed from them.
        /// </summary>
        public FaxTestResultType FaxOverallTestStatusResult { get; set; }
        public FaxTestResultType FaxSelfTestStatusResult { get; set; }
        public FaxTestResultType FaxPortTestStatusResult { get; set; }
        public FaxTestResultType FaxJackTestStatusResult { get; set; }
        public FaxTestResultType FaxWireTestStatusResult { get; set; }
        public FaxTestResultType FaxLineTestStatusResult { get; set; }
        public FaxTestResultType FaxDialToneTestStatusResult { get; set; }
        public FaxTestResultType FaxLineNoiseTestStatusResult { get; set; }
    }
}
