/*
 * Defines data holders for registration and allowed-service settings, plus a row of pattern
 * choices with a chosen entry. Each pattern item is named by an id, a string id and English text.
 * EprintSettingsContainer gathers service switches, registration state, reason, platform and cloud
 * id. Its registration state enum is marked for data-contract serialization.
 */
using System.Runtime.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    public class PatternIdentifier
    {
        public string Id { get; set; }
        public string StringId { get; set; }
        public string EnglishString { get; set; }
    }
    
    /// <summary>
    /// The constructor always creates an Identifier, so it is non-null on a new instance, though
    /// its three strings start null.
    /// </summary>
    public class PatternChoice
    {
        public PatternIdentifier Identifier { get; set; }
        
        public PatternChoice()
        {
            Identifier = new PatternIdentifier();
        }
    }
    
    /// <summary>
    /// There is no constructor here, so ChoicesList, PatternId and UserSelection all start null
    /// until assigned.
    /// </summary>
    public class RowPatterns
    {
        public System.Collections.Generic.List<PatternChoice> ChoicesList { get; set; }
        public PatternIdentifier PatternId { get; set; }
        public PatternIdentifier UserSelection { get; set; }
    }
    
    public class EprintSettingsContainer
    {
        public EnableDisableEnum AllowedServicesOptIn { get; set; }
        public EnableDisableEnum AllowedServicesConsumableSubscription { get; set; }
        public EnableDisableEnum AllowedServicesJetAdvantageOnDemand { get; set; }
        public EnableDisableEnum AllowedServicesEmailService { get; set; }
        public EnableDisableEnum AllowedServicesSipService { get; set; }
        public EPrintRegistrationState RegistrationState { get; set; }
        public RegistrationStateReasonEnum StateReason { get; set; }
        public PlatformIdentifierEnum PlatformId { get; set; }
        public string CloudId { get; set; }
        
        /// <summary>
        /// Every service switch and registration field starts Undefined. PlatformId alone starts at
        /// a concrete value, Gen1, and CloudId starts empty rather than null.
        /// </summary>
        public EprintSettingsContainer()
        {
            AllowedServicesOptIn = EnableDisableEnum.Undefined;
            AllowedServicesConsumableSubscription = EnableDisableEnum.Undefined;
            AllowedServicesJetAdvantageOnDemand = EnableDisableEnum.Undefined;
            AllowedServicesEmailService = EnableDisableEnum.Undefined;
            AllowedServicesSipService = EnableDisableEnum.Undefined;
            RegistrationState = EPrintRegistrationState.Undefined;
            StateReason = RegistrationStateReasonEnum.Undefined;
            PlatformId = PlatformIdentifierEnum.Gen1;
            CloudId = "";
        }
    }
    
    /// <summary>
    /// The DataContract name and the EnumMember marks let DataContractSerializer write these values
    /// by member name rather than by number.
    /// </summary>
    [DataContract(Name = "EPrintRegistrationState")]
    public enum EPrintRegistrationState
    {
        [EnumMember]
        Undefined,
        /// <summary>
        /// Unknown is an alias with the same value, 0, as Undefined, so the two compare equal and
        /// cannot be told apart at run time.
        /// </summary>
        Unknown = Undefined,

        [EnumMember]
        Registered,

        [EnumMember]
        Registering,

        [EnumMember]
        Unregistered,

        [EnumMember]
        Error,

        [EnumMember]
        Retrying
    }
}
