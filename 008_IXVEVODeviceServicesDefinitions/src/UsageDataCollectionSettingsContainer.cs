/*
 * Holds usage-tracking settings: enablement, device purpose, consent, an employee-count range and
 * who collects the data. The constructor sets each enum to Undefined except DevicePurpose, which
 * gets Unknown, the 0 member of DevicePurposeEnum. The employee bounds are strings starting empty,
 * so range checks must parse them first.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class UsageDataCollectionSettingsContainer
    {
        public EnabledDisabledRemovedEnum UsageTrackingEnablement { get; set; }
        public DevicePurposeEnum DevicePurpose { get; set; }
        public UserConsentEnum UserConsent { get; set; }
        public string NumberOfEmployeesMin { get; set; }
        public string NumberOfEmployeesMax { get; set; }
        public UsageDataCollectedByEnum CollectedBy { get; set; }

        public UsageDataCollectionSettingsContainer()
        {
            UsageTrackingEnablement = EnabledDisabledRemovedEnum.Undefined;
            DevicePurpose = DevicePurposeEnum.Unknown;
            UserConsent = UserConsentEnum.Undefined;
            NumberOfEmployeesMin = "";
            NumberOfEmployeesMax = "";
            CollectedBy = UsageDataCollectedByEnum.Undefined;
        }
    }
}
